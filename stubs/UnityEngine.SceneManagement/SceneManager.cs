// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): the host registers a builder per
// scene name, and a load takes effect at the end of the frame in which its activation is allowed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;

        // Objects kept by DontDestroyOnLoad are not part of the scene.
        public GameObject[] GetRootGameObjects() => Engine.objects.Where(o => o.transform.parent == null && !o.kept).ToArray();
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        /// <summary>
        /// What each scene holds, as the editor's scene files would: a builder makes its objects.
        /// </summary>
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string activeScene;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = activeScene };

        /// <summary>
        /// Loads at once; the host starts the first scene with it.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation load = new AsyncOperation { sceneName = sceneName };
            Engine.sceneLoads.Add(load);
            return load;
        }

        internal static void OnSceneLoaded(string name) => sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single);
    }
}

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal string sceneName;
        public bool allowSceneActivation = true;
    }
}
