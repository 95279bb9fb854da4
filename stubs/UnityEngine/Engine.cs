// Not part of Unity: the stand-in engine's own surface for the host program that plays Unity's part.
// It holds the scene, loads it through the registered builders, and runs frames as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<GameObject> destroyed = new List<GameObject>();
        private static readonly List<(MonoBehaviour Behaviour, string Method, float At)> invokes = new List<(MonoBehaviour, string, float)>();
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static int sceneToLoad = -1;
        private static float time;

        public static bool QuitRequested { get; set; }

        public static IReadOnlyList<GameObject> Objects
        {
            get { return objects.ToArray(); }
        }

        public static void RegisterScene(int sceneBuildIndex, Action build)
        {
            scenes[sceneBuildIndex] = build;
        }

        public static GameObject CreatePrefab(string name)
        {
            return new GameObject(name, false);
        }

        public static void PressKey(KeyCode key)
        {
            Input.keysDown.Add(key);
        }

        public static void SendCollision(GameObject first, GameObject second)
        {
            SendMessage(first, "OnCollisionEnter", new Collision(second));
            SendMessage(second, "OnCollisionEnter", new Collision(first));
        }

        public static void RunFrame()
        {
            LoadRequestedScene();
            var behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
            behaviours.ForEach(StartOnce);

            if (Time.timeScale > 0)
            {
                // Unity runs FixedUpdate zero or more times a frame on a fixed timestep; here it
                // runs exactly once per frame unless time is paused.
                behaviours.ForEach(b => Call(b, "FixedUpdate"));
            }

            behaviours.ForEach(b => Call(b, "Update"));

            time += Time.deltaTime;
            var due = invokes.Where(i => i.At <= time).OrderBy(i => i.At).ToList();
            invokes.RemoveAll(due.Contains);
            foreach (var invoke in due.Where(i => objects.Contains(i.Behaviour.gameObject)))
            {
                Call(invoke.Behaviour, invoke.Method);
            }

            Input.keysDown.Clear();
            foreach (var obj in destroyed)
            {
                objects.RemoveAll(o => IsWithin(o, obj));
            }

            destroyed.Clear();
            LoadRequestedScene();
        }

        internal static void Add(GameObject obj)
        {
            objects.Add(obj);
        }

        internal static void Destroy(GameObject obj)
        {
            destroyed.Add(obj);
        }

        internal static void Invoke(MonoBehaviour behaviour, string method, float delay)
        {
            invokes.Add((behaviour, method, time + delay));
        }

        internal static void LoadScene(int sceneBuildIndex)
        {
            sceneToLoad = sceneBuildIndex;
        }

        private static void LoadRequestedScene()
        {
            if (sceneToLoad < 0)
            {
                return;
            }

            var build = scenes[sceneToLoad];
            sceneToLoad = -1;
            objects.Clear();
            destroyed.Clear();
            invokes.Clear();
            build();
        }

        private static bool IsWithin(GameObject obj, GameObject ancestor)
        {
            for (var t = obj.transform; t != null; t = t.parent)
            {
                if (t.gameObject == ancestor)
                {
                    return true;
                }
            }

            return false;
        }

        private static void SendMessage(GameObject target, string method, object argument)
        {
            foreach (var behaviour in target.GetComponents<MonoBehaviour>())
            {
                StartOnce(behaviour);
                Call(behaviour, method, argument);
            }
        }

        // As in Unity, a script gets its Start once, before any other message.
        private static void StartOnce(MonoBehaviour behaviour)
        {
            if (!behaviour.started)
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
        }

        private static void Call(MonoBehaviour behaviour, string method, params object[] arguments)
        {
            var key = (behaviour.GetType(), method);
            if (!methods.TryGetValue(key, out var info))
            {
                info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[key] = info;
            }

            try
            {
                info?.Invoke(behaviour, arguments);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
