// Stand-in for Unity (UnityEngine.SceneManagement): scenes are builders registered by the start.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static Scene active = new Scene { name = "", buildIndex = -1 };
        static string pendingLoad;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        /// Stand-in only: the start registers the builder of each scene by name.
        public static void RegisterScene(string name, Action build)
        {
            int i = scenes.FindIndex(s => s.name == name);
            if (i >= 0) scenes[i] = (name, build); else scenes.Add((name, build));
        }

        // Loads at the end of the frame, as Unity does.
        public static void LoadScene(string sceneName)
        {
            if (scenes.FindIndex(s => s.name == sceneName) < 0) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not registered."); return; }
            pendingLoad = sceneName;
        }

        internal static void LoadPending()
        {
            if (pendingLoad == null) return;
            string name = pendingLoad;
            pendingLoad = null;
            foreach (GameObject go in EngineLoop.objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.prefabRoot && !go.keepOnLoad) EngineLoop.DestroyNow(go);
            Scene old = active;
            if (old.buildIndex >= 0) sceneUnloaded?.Invoke(old);
            int i = scenes.FindIndex(s => s.name == name);
            // buildIndex here is the scene's place in registration order, while Unity takes it
            // from the build settings list.
            active = new Scene { name = name, buildIndex = i };
            EngineLoop.Build(scenes[i].build);
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}
