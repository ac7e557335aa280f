// Stand-in for UnityEngine.SceneManagement (Unity): scenes by name; a scene's contents are engine assets, so a loaded scene is empty.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityStandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public string name { get; internal set; }
        public GameObject[] GetRootGameObjects() { string n = name; return Engine.GameObjects.Where(g => g.transform.parent == null && g.scene == n).ToArray(); }
    }

    public class SceneManager
    {
        static readonly List<string> loaded = new List<string> { "Main" };
        static readonly List<(string name, LoadSceneMode mode)> pending = new List<(string, LoadSceneMode)>();

        /// <summary>Raised when a scene has loaded: a test or the host can build what the scene would hold.</summary>
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCount { get { return loaded.Count; } }
        public static Scene GetSceneAt(int index) { return new Scene { name = loaded[index] }; }
        public static Scene GetActiveScene() { return new Scene { name = loaded[0] }; }

        /// <summary>Loads at the end of the frame, as Unity does.</summary>
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        /// <summary>
        /// Any name is accepted and queued. Unity logs an error and loads nothing for a scene that
        /// isn't in the build settings.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { pending.Add((sceneName, mode)); }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            op.onActivate = () => { LoadScene(sceneName); op.isDone = true; };
            return op;
        }

        internal static void LoadPending()
        {
            foreach (var (name, mode) in pending.ToList())
            {
                pending.RemoveAt(0);
                Debug.Log("[Scene] load " + name + (mode == LoadSceneMode.Additive ? " (additive)" : ""));
                if (mode == LoadSceneMode.Single)
                {
                    foreach (GameObject go in Engine.GameObjects.ToList())
                    {
                        if (go.transform.parent == null && go.scene != Engine.DontDestroyScene) { Engine.DestroyNow(go); }
                    }
                    loaded.Clear();
                }
                loaded.Add(name);
                sceneLoaded?.Invoke(new Scene { name = name }, mode);
            }
        }

        internal static void ResetScenes()
        {
            loaded.Clear();
            loaded.Add("Main");
            pending.Clear();
            sceneLoaded = null;
        }
    }
}
