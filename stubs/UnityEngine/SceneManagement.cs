// Stand-in for the Unity engine: scenes, each built by the code that the host registered under its name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string pending;
        static Scene active;

        /// <summary>For the host: the code that builds the scene of that name.</summary>
        public static void Register(string name, Action build) => builders[name] = build;

        public static Scene GetActiveScene() => active;

        /// <summary>Carried out at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void EndFrame()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            if (!builders.TryGetValue(name, out Action build))
            {
                Debug.LogWarning("Scene '" + name + "' couldn't be loaded");
                return;
            }
            Engine.DestroyAll(false);
            active.name = name;
            Engine.Build(build);
        }
    }
}
