// Stand-in for the Unity engine: the player loop that sends the scripts their messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>For the host: runs frames. Messages are found by name on the scripts' methods, as the engine does.</summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();

        /// <summary>For the host: the scene's objects and those kept across loads, in the order they came.</summary>
        public static IReadOnlyList<GameObject> SceneObjects => objects;
        internal static bool building;
        internal const float fixedStep = 0.02f;
        static float fixedTime;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The unscaled length of one frame: the target frame rate where one is set, else 60 frames a second.</summary>
        public static float FrameTime => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);

        public static void Frame()
        {
            float dt = FrameTime;
            Input.BeginFrame();
            RunStarts();
            fixedTime += dt * Time.timeScale;
            while (fixedTime >= fixedStep)
            {
                fixedTime -= fixedStep;
                Time.deltaTime = fixedStep;
                Broadcast("FixedUpdate");
                Physics.Step(fixedStep);
            }
            Time.deltaTime = dt * Time.timeScale;
            RunStarts();
            Broadcast("Update");
            foreach (Animator a in Active<Animator>()) a.Advance(dt);
            SceneManager.EndFrame();
        }

        internal static IEnumerable<T> Active<T>() where T : Component =>
            objects.ToArray().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();

        static void RunStarts()
        {
            foreach (Component c in Active<Component>())
                if (c.awoken && !c.started && !c.destroyed && c.gameObject.activeInHierarchy)
                {
                    c.started = true;
                    Send(c, "Start");
                }
        }

        static void Broadcast(string message)
        {
            foreach (Component c in Active<Component>())
                if (c.started && !c.destroyed && c.gameObject.activeInHierarchy) Send(c, message);
        }

        /// <summary>Awake for the components of an object that is active, and of its active children where asked.</summary>
        internal static void Awaken(GameObject go, bool children)
        {
            foreach (Component c in go.components.ToArray())
                if (!c.awoken && !c.destroyed && go.activeInHierarchy)
                {
                    c.awoken = true;
                    Send(c, "Awake");
                }
            if (children)
                foreach (Transform child in go.transform.children.ToArray())
                    if (child.gameObject.activeInHierarchy) Awaken(child.gameObject, true);
        }

        /// <summary>Builds a scene: no Awake while the builder runs, then Awake for every active object in the order they came.</summary>
        internal static void Build(Action builder)
        {
            building = true;
            try { builder(); }
            finally { building = false; }
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy) Awaken(go, false);
        }

        /// <summary>Sends a message to every script on the object, as animation events and contacts do.</summary>
        internal static void SendMessage(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Send(c, message, arg);
        }

        internal static void Send(Component c, string message, object arg = null)
        {
            Type type = c.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo m))
            {
                m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= 1);
                methods[(type, message)] = m;
            }
            if (m == null) return;
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void DestroyAll(bool keepers)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent is null && (keepers || !go.keep)) Object.Destroy(go);
        }
    }
}
