using System.Collections;
using System.Text;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Networking;

namespace ElroLin
{
    /// <summary>
    /// Sends requests to the server: the fields as a JSON object, the finished request to the
    /// delegate, or null when it timed out.
    /// </summary>
    public class HttpManager : MonoBehaviour
    {
        /// <summary>
        /// Seconds before a request counts as timed out.
        /// </summary>
        public static int Timeout = 10;

        private static HttpManager instance;

        public static HttpManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject("HttpManager").AddComponent<HttpManager>();
                    DontDestroyOnLoad(instance.gameObject);
                }
                return instance;
            }
        }

        public void Post(HttpData data)
        {
            Post(data, null);
        }

        /// <summary>
        /// finish, when given, is called after the data's own delegate.
        /// </summary>
        public void Post(HttpData data, Http.FinishedDelegate finish)
        {
            StartCoroutine(post(data, finish));
        }

        private IEnumerator post(HttpData data, Http.FinishedDelegate finish)
        {
            if (data.popUp) EkDialogManager.Instance.showLoadingBox(string.Empty);
            UnityWebRequest www = new UnityWebRequest(data.url, UnityWebRequest.kHttpVerbPOST);
            www.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(data.datas)));
            www.downloadHandler = new DownloadHandlerBuffer();
            www.timeout = Timeout;
            foreach (var header in data.headers) www.SetRequestHeader(header.Key, header.Value);
            yield return www.SendWebRequest();
            if (data.popUp) EkDialogManager.Instance.hiddenLoadingBox();
            UnityWebRequest result = www.isNetworkError && www.error == "Request timeout" ? null : www;
            if (data.finishedDelegate != null) data.finishedDelegate(result);
            if (finish != null) finish(result);
        }
    }
}
