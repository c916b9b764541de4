// Stand-in for UnityEngine.SceneManagement. Scenes themselves are not here: loading one records
// it, drops the old scene's objects that were not kept with DontDestroyOnLoad, and raises
// sceneLoaded, at the start of the next frame as in Unity.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        /// <summary>
        /// Always true here, even for a scene that is still pending.
        /// </summary>
        public bool isLoaded { get { return true; } }
        public bool IsValid() { return name != null; }
    }

    public static class SceneManager
    {
        static Scene s_Active = new Scene { name = "", buildIndex = 0 };
        static Scene? s_Pending;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return s_Active; }
        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { LoadSceneAsync(sceneBuildIndex); }
        /// <summary>
        /// The mode is ignored here, so an Additive load still replaces the active scene, unlike
        /// Unity.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Load(new Scene { name = sceneName, buildIndex = -1 }); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Load(new Scene { name = "", buildIndex = sceneBuildIndex }); }

        static AsyncOperation Load(Scene scene)
        {
            Debug.Log("Loading scene " + (scene.buildIndex >= 0 ? "#" + scene.buildIndex : scene.name));
            s_Pending = scene;
            int frame = Time.frameCount;
            return new AsyncOperation { m_IsDone = () => s_Pending == null && Time.frameCount > frame };
        }

        internal static void LoadPending()
        {
            if (s_Pending == null) return;
            s_Active = s_Pending.Value;
            s_Pending = null;
            Engine.UnloadScene(s_Active.name);
            sceneLoaded?.Invoke(s_Active, LoadSceneMode.Single);
        }
    }
}
