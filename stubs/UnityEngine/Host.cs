//Stand-in for the Unity engine: keys, scenes and the frame loop that runs the scripts
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum KeyCode
    {
        W, A, S, D, Space, LeftShift, LeftArrow, RightArrow, UpArrow, DownArrow, F, U, P, O, G, Tab, Y, T, Backspace
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && before.Contains(key);
    }

    //What Unity does around the scripts: scenes, prefabs and frames
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>(), doomed = new List<GameObject>();
        internal static List<(MonoBehaviour behaviour, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static float time;
        internal static string activeScene, loading;
        static Dictionary<string, Action> builders = new Dictionary<string, Action>();

        internal static IEnumerable<GameObject> Live() => objects.Where(o => o.activeInHierarchy);

        public static void Scene(string name, Action build)
        {
            builders[name] = build;
        }

        //Every object of the scene goes, Random starts again from its seed, then the builder makes the new scene
        public static void Load(string name)
        {
            // Every object goes, with no way to keep one across loads as Unity's DontDestroyOnLoad
            // allows.
            objects.Clear();
            doomed.Clear();
            invokes.Clear();
            // Reseeded on every load, whereas Unity's Random keeps its state across scene loads.
            Random.state = new System.Random(1);
            activeScene = name;
            loading = null;
            builders[name]();
        }

        //Keeps a prefab and its children out of play; its clones join it
        public static void Prefab(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (var child in prefab.transform.children)
            {
                Prefab(child.gameObject);
            }
        }

        internal static void Send(GameObject target, string message, params object[] args)
        {
            foreach (var b in target.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList())
            {
                Call(b, message, args);
            }
        }

        //The named method, private too
        static void Call(MonoBehaviour b, string method, params object[] args)
        {
            b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
        }

        public static void Frame(params KeyCode[] keys)
        {
            Input.before = Input.held;
            Input.held = new HashSet<KeyCode>(keys);
            float dt = Time.deltaTime;
            time += dt;
            if (dt > 0f)
            {
                // Physics runs once per frame with the frame's own step, whereas Unity runs it at
                // a fixed step, zero or more times per frame, before Update.
                Physics.Step(dt);
            }
            var behaviours = Live().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
            foreach (var b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in behaviours)
            {
                Call(b, "Update");
            }
            foreach (var a in Live().Select(o => o.GetComponent<Animation>()).Where(a => a && a.enabled))
            {
                a.Step(dt);
            }
            foreach (var call in invokes.Where(c => c.at <= time).ToList())
            {
                invokes.Remove(call);
                if (call.behaviour)
                {
                    Call(call.behaviour, call.method);
                }
            }
            foreach (var o in doomed.ToList())
            {
                o.transform.parent?.children.Remove(o.transform);
                Kill(o);
            }
            doomed.Clear();
            if (loading != null)
            {
                Load(loading);
            }
        }

        static void Kill(GameObject o)
        {
            o.destroyed = true;
            o.components.ForEach(c => c.destroyed = true);
            objects.Remove(o);
            o.transform.children.ForEach(c => Kill(c.gameObject));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        //At the end of the frame
        public static void LoadScene(string sceneName)
        {
            Host.loading = sceneName;
        }

        public static Scene GetActiveScene() => new Scene { name = Host.activeScene };
    }
}
