using System.Collections.Generic;
using CydeLin;
using UnityEngine;

namespace ElroLin
{
    /// <summary>
    /// Runs one LoadingJobData: its popup, its asset bundles, then its finishedDelegate or its next
    /// scene.
    /// </summary>
    public class LoadingJobController
    {
        public string nextSceneName;
        private LoadingJobData data;
        private SceneCallbackDelegate active;
        private SceneCallbackDelegate deactive;
        private SSceneController popup;

        public LoadingJobController(LoadingJobData data, SceneCallbackDelegate active, SceneCallbackDelegate deactive)
        {
            this.data = data;
            this.active = active;
            this.deactive = deactive;
            nextSceneName = data.nextSceneName;
        }

        public void PutExtra(string key, object value)
        {
            data.PutExtra(key, value);
        }

        /// <summary>
        /// A dialog only shows; any other job shows its wait popup and goes on once it is up (a wait
        /// popup that opens nothing is handed to active).
        /// </summary>
        public void Run()
        {
            SceneManager.Instance.ShieldAlpha = data.shieldAlpha;
            if (isDialog(data.dialogType))
            {
                SceneManager.Instance.ShowPopUp(SceneManager.DialogScene, data, active, deactive);
                return;
            }
            SceneManager.Instance.ShowPopUp(SceneManager.DialogScene, data, (SSceneController ctrl) =>
            {
                popup = ctrl;
                List<object> objs = load(data.assetBundles);
                if (data.finishedDelegate != null) data.finishedDelegate(objs, this);
                else if (!string.IsNullOrEmpty(nextSceneName)) open(objs);
                else if (active != null) active(ctrl);
            }, deactive);
        }

        private static bool isDialog(DialogType type)
        {
            return type != 0 && type != DialogType.Wait && type != DialogType.SWait && type != DialogType.Loading && type != DialogType.LoadingScreen && type != DialogType.None;
        }

        private static List<object> load(List<AssetBundleData> list)
        {
            List<object> objs = new List<object>();
            if (list == null) return objs;
            foreach (AssetBundleData abd in list)
            {
                Object obj = AssetBundleManager.Instance.Load(abd);
                if (abd.finishedDelegate != null) abd.finishedDelegate(obj);
                if (obj != null) objs.Add(obj);
            }
            return objs;
        }

        public void LoadAssetBundle()
        {
            LoadAssetBundle(null);
        }

        /// <summary>
        /// Loads the bundles, then closes the job's popup and opens nextSceneName with the loaded
        /// objects and the extras.
        /// </summary>
        public void LoadAssetBundle(List<AssetBundleData> list)
        {
            open(load(list));
        }

        private void open(List<object> objs)
        {
            objs.Add(data.extras);
            if (popup != null) SceneManager.Instance.Remove(popup);
            popup = null;
            if (string.IsNullOrEmpty(nextSceneName)) return;
            if (data.nextScenePopUp) SceneManager.Instance.ShowPopUp(nextSceneName, objs, active, deactive);
            else SceneManager.Instance.ShowScene(nextSceneName, objs, active);
        }
    }
}
