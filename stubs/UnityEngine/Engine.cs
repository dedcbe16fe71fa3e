// A plain stand-in for the Unity engine: the host's side of it, which Unity keeps to itself.
// The host registers its scenes, feeds Input and runs frames; the rest is for the stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;
        static int requested = -1;
        internal static bool quitting;

        /// <summary>True once Application.Quit was called.</summary>
        public static bool Quitting => quitting;

        /// <summary>Registers a scene under the next build index.</summary>
        public static void AddScene(string name, Action build)
        {
            scenes.Add((name, build));
        }

        /// <summary>Marks an object built by a scene as a prefab: kept outside the scene.</summary>
        public static GameObject Prefab(GameObject root)
        {
            root.prefab = true;
            root.children.ForEach(c => Prefab(c));
            return root;
        }

        /// <summary>The active objects of the scene.</summary>
        public static IEnumerable<GameObject> Live() => objects.Where(g => g.InScene && g.activeInHierarchy).ToArray();

        /// <summary>Starts afresh: every object goes, input is released, and the scene loads.</summary>
        public static void Boot(int index)
        {
            objects.ForEach(g => g.kept = false);
            doomed.Clear();
            quitting = false;
            Input.Feed(new KeyCode[0], Vector3.zero, 0);
            Input.Feed(new KeyCode[0], Vector3.zero, 0);
            Load(index);
        }

        /// <summary>One frame: Start, FixedUpdate, the physics step, Update, then destruction and a requested scene load.</summary>
        public static void Frame()
        {
            MonoBehaviour[] live = Behaviours();
            foreach (MonoBehaviour b in live.Where(b => !b.started && Runs(b)))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in live.Where(b => b.started && Runs(b)))
            {
                Call(b, "FixedUpdate");
            }
            Physics.Step();
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started && Runs(b)))
            {
                Call(b, "Update");
            }
            foreach (GameObject g in doomed.ToArray())
            {
                Kill(g);
            }
            doomed.Clear();
            if (requested >= 0)
            {
                Load(requested);
            }
        }

        /// <summary>Runs an action as a message is run: an exception is written to the log and the frame goes on.</summary>
        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                Debug.Log(e.GetType().Name + ": " + e.Message);
            }
        }

        internal static void Request(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                throw new ArgumentException("Scene " + index + " couldn't be loaded: it is not in the build.");
            }
            requested = index;
        }

        internal static void Send(GameObject target, string message, object argument)
        {
            foreach (MonoBehaviour b in target.GetComponents<MonoBehaviour>().Where(Runs))
            {
                Call(b, message, argument);
            }
        }

        // Awake for each behaviour that has just become active in the scene.
        internal static GameObject Awaken(GameObject g)
        {
            if (!loading && g.InScene && g.activeInHierarchy)
            {
                foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>().Where(b => !b.awoken))
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                g.children.ToList().ForEach(c => Awaken(c));
            }
            return g;
        }

        static void Load(int index)
        {
            requested = -1;
            foreach (GameObject g in objects.Where(g => !g.Kept))
            {
                g.destroyed |= !g.prefab;
                g.components.ForEach(c => c.destroyed |= !g.prefab);
            }
            objects.RemoveAll(g => !g.Kept);
            Physics.Forget();
            loading = true;
            try
            {
                scenes[index].build();
            }
            finally
            {
                loading = false;
            }
            objects.Where(g => g.parent == null).ToList().ForEach(g => Awaken(g));
        }

        static void Kill(GameObject g)
        {
            g.children.ToList().ForEach(Kill);
            g.SetParent(null);
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            objects.Remove(g);
        }

        static MonoBehaviour[] Behaviours() => Live().SelectMany(g => g.GetComponents<MonoBehaviour>()).ToArray();
        static bool Runs(MonoBehaviour b) => b.enabled && b.gameObject.InScene && b.gameObject.activeInHierarchy;

        static void Call(MonoBehaviour b, string message, params object[] arguments)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                method = messages[key] = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (method != null)
            {
                Guard(() => method.Invoke(b, method.GetParameters().Length == 0 ? null : arguments));
            }
        }
    }
}
