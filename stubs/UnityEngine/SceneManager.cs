// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are builders that the start program registers by name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);

        /// build creates the scene's objects; they get Awake and OnEnable once it returns.
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void LoadScene(string sceneName)
        {
            Action build = Builder(sceneName);
            if (build != null) EngineHost.LoadScene(build);
        }

        /// Loads on the next frame: the old scene's objects end, but those kept with DontDestroyOnLoad.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Action build = Builder(sceneName);
            return build == null ? null : new AsyncOperation(() => EngineHost.LoadScene(build));
        }

        static Action Builder(string name)
        {
            if (scenes.TryGetValue(name, out Action build)) return build;
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return null;
        }
    }
}
