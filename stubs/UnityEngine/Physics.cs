//Stand-in for the Unity engine: rigidbodies, box colliders, collisions and queries
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float drag;
        public bool useGravity = true;
        public Vector3 velocity;
        Vector3 force;

        public void AddForce(Vector3 f)
        {
            force = force + f;
        }

        //Forces (mass 1) and gravity, drag, then a move undone on each axis that would enter a collider with no rigidbody;
        //returns the colliders it so touched
        internal List<Collider> Step(float dt, List<Collider> statics)
        {
            velocity = velocity + (force + (useGravity ? new Vector3(0f, -9.81f, 0f) : Vector3.zero)) * dt;
            velocity = velocity * (1f / (1f + drag * dt));
            force = Vector3.zero;
            var own = GetComponent<Collider>();
            var touched = new List<Collider>();
            // Bodies are stopped only by colliders without a Rigidbody, so two rigidbodies pass
            // through each other, unlike Unity, though overlapping pairs still get
            // OnCollisionEnter.
            for (int i = 0; i < 3; i++)
            {
                var p = transform.position;
                p[i] += velocity[i] * dt;
                var blocking = statics.Where(c => own && own.enabled && c != own && Physics.Overlap(p, transform.localScale, c.transform)).ToList();
                if (blocking.Count > 0)
                {
                    touched.AddRange(blocking);
                    var v = velocity;
                    v[i] = 0f;
                    velocity = v;
                }
                else
                {
                    transform.position = p;
                }
            }
            return touched;
        }
    }

    //A box: centre at the position, size the scale
    public class Collider : Behaviour
    {
    }

    public class MeshCollider : Collider
    {
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct RaycastHit
    {
        public float distance;
        public Vector3 point;
        public Transform transform;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() => Host.Live().Select(o => o.GetComponent<Collider>()).Where(c => c && c.enabled).ToList();

        /// <summary>
        /// Boxes stay axis-aligned and are sized by localScale alone, ignoring rotation and
        /// parents' scale, unlike Unity's colliders; faces that only touch don't overlap.
        /// </summary>
        internal static bool Overlap(Vector3 a, Vector3 size, Transform b)
        {
            var centre = b.position;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(a[i] - centre[i]) * 2f >= size[i] + b.localScale[i])
                {
                    return false;
                }
            }
            return true;
        }

        //Moves the bodies, then sends OnCollisionEnter to both sides of each overlap or touch that began
        internal static void Step(float dt)
        {
            var all = Colliders();
            var statics = all.Where(c => !c.GetComponent<Rigidbody>()).ToList();
            var touches = new HashSet<(Collider, Collider)>();
            foreach (var rb in Host.Live().Select(o => o.GetComponent<Rigidbody>()).Where(r => r))
            {
                var own = rb.GetComponent<Collider>();
                foreach (var c in rb.Step(dt, statics))
                {
                    touches.Add((own, c));
                    touches.Add((c, own));
                }
            }
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    var pair = (all[i], all[j]);
                    if ((!statics.Contains(all[i]) || !statics.Contains(all[j])) && (touches.Contains(pair) || Overlap(all[i].transform.position, all[i].transform.localScale, all[j].transform)))
                    {
                        now.Add(pair);
                        if (!touching.Contains(pair))
                        {
                            Host.Send(all[i].gameObject, "OnCollisionEnter", new Collision { gameObject = all[j].gameObject });
                            Host.Send(all[j].gameObject, "OnCollisionEnter", new Collision { gameObject = all[i].gameObject });
                        }
                    }
                }
            }
            touching = now;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c =>
            {
                var d = Vector3.zero;
                for (int i = 0; i < 3; i++)
                {
                    d[i] = Math.Max(Math.Abs(position[i] - c.transform.position[i]) - c.transform.localScale[i] / 2f, 0f);
                }
                return d.magnitude <= radius;
            }).ToArray();
        }

        //Boxes the ray enters within maxDistance; a ray that starts inside a box doesn't hit it
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            var dir = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (var c in Colliders())
            {
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    float a = (c.transform.position[i] - c.transform.localScale[i] / 2f - origin[i]) / dir[i];
                    float b = (c.transform.position[i] + c.transform.localScale[i] / 2f - origin[i]) / dir[i];
                    enter = Math.Max(enter, Math.Min(a, b));
                    exit = Math.Min(exit, Math.Max(a, b));
                }
                if (enter > 0f && enter <= exit && enter <= maxDistance)
                {
                    hits.Add(new RaycastHit { distance = enter, point = origin + dir * enter, transform = c.transform });
                }
            }
            return hits.ToArray();
        }
    }
}
