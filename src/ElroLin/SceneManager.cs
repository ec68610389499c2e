using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ElroLin
{
    /// <summary>
    /// Opens the app's scenes by name: one main scene at a time (a cached one is hidden and shown again
    /// with OnReset) and a stack of popups above it (popup scenes and dialogs), each handed its data
    /// through its controller's OnSet. Close closes the top popup that is not a toast.
    /// </summary>
    public class SceneManager : MonoBehaviour
    {
        /// <summary>
        /// The scene of the dialogs and wait popups (EkDialogBox1).
        /// </summary>
        public const string DialogScene = "DialogScene";

        public static SceneManager Instance;

        /// <summary>
        /// How dark the shield behind the next popup is.
        /// </summary>
        public float ShieldAlpha = 0.5f;

        private class Opened
        {
            public GameObject root;
            public SSceneController controller;
            public SceneCallbackDelegate deactive;
        }

        private List<Opened> popups = new List<Opened>();
        private Opened main;
        private Dictionary<string, Opened> cache = new Dictionary<string, Opened>();

        protected virtual void Awake()
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        public void LoadingJob(LoadingJobData data)
        {
            LoadingJob(data, null, null);
        }

        public void LoadingJob(LoadingJobData data, SceneCallbackDelegate active)
        {
            LoadingJob(data, active, null);
        }

        public void LoadingJob(LoadingJobData data, SceneCallbackDelegate active, SceneCallbackDelegate deactive)
        {
            new LoadingJobController(data, active, deactive).Run();
        }

        public void PopUp(string sceneName)
        {
            ShowPopUp(sceneName, null, null, null);
        }

        public void Wait(float seconds, CallbackDelegate callback)
        {
            StartCoroutine(wait(seconds, callback));
        }

        private IEnumerator wait(float seconds, CallbackDelegate callback)
        {
            yield return new WaitForSeconds(seconds);
            if (callback != null) callback();
        }

        public void Close()
        {
            Close(null);
        }

        /// <summary>
        /// Closes the top popup, runs its close delegate, then the callback. A toast, which closes
        /// itself, is passed over: the popup under it is the one its opener closes.
        /// </summary>
        public void Close(CallbackDelegate callback)
        {
            Opened top = popups.FindLast(p => !(p.controller is EkDialogBox1 && ((EkDialogBox1)p.controller).dialogType == DialogType.FadeInOrOut));
            Close(top != null ? top.controller : null, callback);
        }

        /// <summary>
        /// Closes the given scene (a popup, or the main scene), runs its close delegate, then the
        /// callback.
        /// </summary>
        public void Close(SSceneController controller, CallbackDelegate callback)
        {
            Opened opened = popups.Find(p => p.controller == controller);
            if (opened == null && main != null && main.controller == controller && controller != null) opened = main;
            if (opened != null)
            {
                remove(opened);
                if (opened.deactive != null) opened.deactive(opened.controller);
            }
            if (callback != null) callback();
        }

        /// <summary>
        /// Takes a popup away without running its close delegate.
        /// </summary>
        public void Remove(SSceneController controller)
        {
            Opened opened = popups.Find(p => p.controller == controller);
            if (opened != null) remove(opened);
        }

        private void remove(Opened opened)
        {
            popups.Remove(opened);
            if (opened == main) main = null;
            Destroy(opened.root);
        }

        public void ShowPopUp(string sceneName, object data, SceneCallbackDelegate active, SceneCallbackDelegate deactive)
        {
            load(sceneName, (Opened opened) =>
            {
                opened.deactive = deactive;
                popups.Add(opened);
                set(opened, data, active, false);
            });
        }

        /// <summary>
        /// Replaces the main scene and closes every popup. A cached scene comes back with OnReset.
        /// </summary>
        public void ShowScene(string sceneName, object data, SceneCallbackDelegate active)
        {
            foreach (Opened p in popups.ToArray()) remove(p);
            if (main != null)
            {
                if (main.controller != null && main.controller.isCache)
                {
                    main.root.SetActive(false);
                    cache[main.root.name] = main;
                }
                else Destroy(main.root);
                main = null;
            }
            Opened cached;
            if (cache.TryGetValue(sceneName, out cached) && cached.root != null)
            {
                cache.Remove(sceneName);
                main = cached;
                cached.root.SetActive(true);
                set(cached, data, active, true);
                return;
            }
            load(sceneName, (Opened opened) =>
            {
                main = opened;
                set(opened, data, active, false);
            });
        }

        private void load(string sceneName, System.Action<Opened> loaded)
        {
            AsyncOperation op = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            op.completed += (AsyncOperation o) =>
            {
                GameObject[] roots = UnityEngine.SceneManagement.SceneManager.GetSceneByName(sceneName).GetRootGameObjects();
                GameObject root = roots[roots.Length - 1];
                Debug.Log("SceneManager open " + sceneName);
                loaded(new Opened { root = root, controller = root.GetComponentInChildren<SSceneController>() });
            };
        }

        private void set(Opened opened, object data, SceneCallbackDelegate active, bool reset)
        {
            if (opened.controller != null)
            {
                if (reset) opened.controller.OnReset(data);
                else opened.controller.OnSet(data);
            }
            if (active != null) active(opened.controller);
        }
    }
}
