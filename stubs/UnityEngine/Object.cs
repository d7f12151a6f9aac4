//Stand-in for the Unity engine: objects, game objects and their components
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        //Clones the whole hierarchy, places it and returns the clone of the original
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var go = original as GameObject ?? ((Component)(Object)original).gameObject;
            var clone = go.Clone(null, map);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return (T)map[original];
        }

        public static void Destroy(Object obj)
        {
            // Only whole objects can be destroyed here: a component passed in fails the cast,
            // whereas Unity's Destroy would remove just that component.
            Host.doomed.Add((GameObject)obj);
        }

        internal Object Copy() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        //Host hook: a new object joins the scene; rect gives it a RectTransform
        public GameObject(string name, bool rect = false)
        {
            this.name = name;
            transform = rect ? AddComponent<RectTransform>() : AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

        internal GameObject Clone(Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            clone.components.Clear();
            map[this] = clone;
            foreach (var c in components)
            {
                // A shallow copy: fields that point at objects in the same hierarchy still point
                // at the originals, whereas Unity's Instantiate redirects them to the clones.
                var copy = (Component)c.Copy();
                copy.gameObject = clone;
                if (copy is MonoBehaviour b)
                {
                    b.started = false;
                }
                clone.components.Add(copy);
                map[c] = copy;
            }
            clone.transform = (Transform)map[transform];
            clone.transform.children = new List<Transform>();
            clone.transform.Attach(parent);
            foreach (var child in transform.children)
            {
                child.gameObject.Clone(clone.transform, map);
            }
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        //This object's first, then the active children's, depth first
        public T GetComponentInChildren<T>() where T : Component
        {
            return GetComponent<T>() ?? transform.children.Where(c => c.gameObject.activeSelf).Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add((this, methodName, Host.time + time));
        }
    }
}
