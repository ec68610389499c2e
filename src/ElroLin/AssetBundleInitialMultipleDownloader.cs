using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CydeLin;
using EvroRo;
using UnityEngine;
using UnityEngine.Networking;

namespace ElroLin
{
    /// <summary>
    /// A lesson's bundles from the server. Download reads the lesson's resource index (its versions
    /// and the bundles in its folder) and, when the stored user's copy is missing or older, gives the
    /// bundles to fetch as bookDownloadItemData. DownloadData, on such an item, fetches them one after
    /// another into the data folder and then records the versions. aEvent is told each step.
    /// </summary>
    public class AssetBundleInitialMultipleDownloader
    {
        public delegate void StatusDelegate(AssetBundleInitalStatus status);

        public StatusDelegate aEvent;
        /// <summary>
        /// The lesson's bundles to fetch (mData: the AssetBundleInitialData list, mSystemResourceVersion:
        /// the index's versions), or null when the stored copy is current.
        /// </summary>
        public ItemData bookDownloadItemData;
        /// <summary>
        /// Share of the bundle under way fetched (0 to 1), its size and the share as text.
        /// </summary>
        public float Progress;
        public string Filesize;
        public string SProgress = "0%";

        private string url;
        private string bundleUrl;
        private string extension;
        private ek_system_lesson lesson;

        /// <summary>
        /// url is the index; the bundles are fetched from bundleUrl, or from the index's folder when
        /// it is empty, each as its name plus "." + extension.
        /// </summary>
        public AssetBundleInitialMultipleDownloader(string url, string bundleUrl, string extension, ek_system_lesson lesson)
        {
            this.url = url;
            this.bundleUrl = string.IsNullOrEmpty(bundleUrl) ? url.Substring(0, url.LastIndexOf('/') + 1) : bundleUrl.TrimEnd('/') + "/";
            this.extension = extension;
            this.lesson = lesson;
        }

        public AssetBundleInitialMultipleDownloader(ItemData itemData)
        {
            bookDownloadItemData = itemData;
            lesson = itemData.mLesson as ek_system_lesson;
        }

        public void Download()
        {
            EkInitManager.Instance.StartCoroutine(readIndex());
        }

        public void DownloadData()
        {
            EkInitManager.Instance.StartCoroutine(fetch());
        }

        /// <summary>
        /// The stored user's record of the lesson's resources, or null.
        /// </summary>
        private ek_user_resource_version stored()
        {
            ek_user_resource_version[] rows = EkInitManager.Instance.UserQuery.SELECT<ek_user_resource_version>("lessonid", lesson.Lessonid);
            return rows == null ? null : rows[0];
        }

        private IEnumerator readIndex()
        {
            UnityWebRequest www = UnityWebRequest.Get(url);
            www.timeout = HttpManager.Timeout;
            yield return www.SendWebRequest();
            if (www.isError)
            {
                report(www.error == "Request timeout" ? AssetBundleInitalStatus.HttpTimeover : AssetBundleInitalStatus.HttpError);
                yield break;
            }
            report(AssetBundleInitalStatus.HttpOver);
            IDictionary index = JsonUtil.FromJson(www.downloadHandler.text);
            ek_system_resource_version version = JsonUtil.FromJson<ek_system_resource_version>(index);
            ek_user_resource_version own = stored();
            bookDownloadItemData = null;
            if (own == null || int.Parse(own.Resourcemajor) < int.Parse(version.Resourcemajor)
                || int.Parse(own.Resourceminor) < int.Parse(version.Resourceminor) || int.Parse(own.Bundleversion) < int.Parse(version.Bundleversion))
            {
                List<AssetBundleInitialData> bundles = new List<AssetBundleInitialData>();
                foreach (IDictionary entry in (IList)index["bundles"])
                {
                    AssetBundleInitialData bundle = new AssetBundleInitialData();
                    bundle.name = entry["name"].ToString();
                    bundle.size = Convert.ToInt64(entry["size"]);
                    bundle.url = bundleUrl + bundle.name + "." + extension;
                    bundles.Add(bundle);
                }
                bookDownloadItemData = new ItemData();
                bookDownloadItemData.mLesson = lesson;
                bookDownloadItemData.mData = bundles;
                bookDownloadItemData.mSystemResourceVersion = version;
                bookDownloadItemData.mAssetBuntleCount = bundles.Count;
                bookDownloadItemData.mDownloadStatus = own == null ? BookDownloadStatus.UnDownload : BookDownloadStatus.Update;
            }
            report(AssetBundleInitalStatus.Over);
        }

        private IEnumerator fetch()
        {
            report(AssetBundleInitalStatus.Start);
            List<string> names = new List<string>();
            foreach (AssetBundleInitialData bundle in (List<AssetBundleInitialData>)bookDownloadItemData.mData)
            {
                Progress = 0f;
                SProgress = "0%";
                Filesize = EkLessonExtraConstant.ConvertBytesFilesize(bundle.size);
                UnityWebRequest www = UnityWebRequest.Get(bundle.url);
                www.SendWebRequest();
                while (!www.isDone)
                {
                    Progress = www.downloadProgress;
                    SProgress = (int)(Progress * 100) + "%";
                    yield return null;
                }
                if (www.isError)
                {
                    report(www.error == "Request timeout" ? AssetBundleInitalStatus.HttpTimeover : AssetBundleInitalStatus.HttpError);
                    yield break;
                }
                File.WriteAllBytes(Path.Combine(Application.persistentDataPath, bundle.name + AssetBundleClient.Extension), www.downloadHandler.data);
                Progress = 1f;
                SProgress = "100%";
                names.Add(bundle.name);
                EkInitManager.Instance.downloadAssetBundleIndex++;
                report(AssetBundleInitalStatus.DownloadOver);
            }
            ek_system_resource_version version = (ek_system_resource_version)bookDownloadItemData.mSystemResourceVersion;
            ek_user_resource_version own = stored() ?? new ek_user_resource_version();
            own.Lessonid = lesson.Lessonid;
            own.Resourcemajor = version.Resourcemajor;
            own.Resourceminor = version.Resourceminor;
            own.Bundleversion = version.Bundleversion;
            own.Bundlename = string.Join("|", names.ToArray());
            own.Updatedate = DateTime.Now.Ticks.ToString();
            if (own.Id == 0) EkInitManager.Instance.UserQuery.INSERT(own);
            else EkInitManager.Instance.UserQuery.UPDATE(own, "id", own.Id);
            bookDownloadItemData.mDownloadStatus = BookDownloadStatus.Download;
            report(AssetBundleInitalStatus.Over);
        }

        private void report(AssetBundleInitalStatus status)
        {
            if (aEvent != null) aEvent(status);
        }
    }
}
