//Stand-in for the Unity engine: effects, lights, texts, lines, cameras and animations, with nothing drawn
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Light : Behaviour
    {
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class LineRenderer : Component
    {
        public float startWidth, endWidth;
        public Color startColor, endColor;
        Vector3[] points = new Vector3[0];

        public int positionCount
        {
            get => points.Length;
            set => Array.Resize(ref points, value);
        }

        public void SetPosition(int index, Vector3 position)
        {
            points[index] = position;
        }

        public Vector3 GetPosition(int index) => points[index];
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main => Host.Live().Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

        //x and y from 0 to 1 across the view, z the depth in front of the camera
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var p = transform.rotation.Unrotate(position - transform.position);
            float h = 2f * p.z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            return new Vector3(0.5f + p.x / (h * Screen.width / Screen.height), 0.5f + p.y / h, p.z);
        }
    }

    public class AnimationState
    {
        public float speed = 1f, time, length;
        internal bool playing;
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name] => states[name];

        //Host hook: a named state of that length
        public void AddState(string name, float length)
        {
            states[name] = new AnimationState { length = length };
        }

        public void Play(string name)
        {
            // Only marks the state playing; unlike Unity's Play, it does not stop other states.
            states[name].playing = true;
        }

        public bool IsPlaying(string name) => states[name].playing;

        internal void Step(float dt)
        {
            foreach (var s in states.Values.Where(s => s.playing))
            {
                s.time += s.speed * dt;
                // An ended state keeps its time past the end, whereas Unity rewinds a clip that
                // plays once when it stops.
                s.playing = s.time >= 0f && s.time <= s.length;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}
