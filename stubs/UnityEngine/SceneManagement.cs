// Stand-in for the Unity engine: scenes. Scenes are not written: each scene name is registered with the
// root components it carries, and loading it creates a root object named after the scene with them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
        public bool isLoaded { get { string n = name; return SceneManager.loaded.Any(r => r && r.name == n); } }
        public bool IsValid() { return name != null; }
        public GameObject[] GetRootGameObjects() { string n = name; return SceneManager.loaded.Where(r => r && r.name == n).ToArray(); }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Type[]> registered = new Dictionary<string, Type[]>();
        internal static readonly List<GameObject> loaded = new List<GameObject>();
        static string active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        /// <summary>Stand-in only: the root components a scene carries, the only scene content.</summary>
        public static void Register(string sceneName, params Type[] rootComponents) { registered[sceneName] = rootComponents; }

        public static int sceneCount { get { loaded.RemoveAll(r => !r); return loaded.Count; } }
        public static Scene GetActiveScene() { return new Scene(active); }
        public static Scene GetSceneByName(string name) { return new Scene(name); }
        public static bool SetActiveScene(Scene scene) { active = scene.name; return true; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject root in GameObject.Roots.ToArray()) if (!root.keepOnLoad) Object.DestroyImmediate(root);
                active = sceneName;
            }
            loaded.RemoveAll(r => !r);
            GameObject go = new GameObject(sceneName);
            loaded.Add(go);
            // As in Unity, the whole scene is in place before any of its Awake or OnEnable runs.
            go.SetActive(false);
            if (registered.TryGetValue(sceneName, out Type[] types)) foreach (Type t in types) go.AddComponent(t);
            go.SetActive(true);
            sceneLoaded?.Invoke(new Scene(sceneName), mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        /// <summary>The scene comes in on the next frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            Player.Schedule(Player.Step, () => { LoadScene(sceneName, mode); op.Complete(); });
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            foreach (GameObject root in loaded.Where(r => r && r.name == sceneName).ToArray()) Object.DestroyImmediate(root);
            sceneUnloaded?.Invoke(new Scene(sceneName));
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}
