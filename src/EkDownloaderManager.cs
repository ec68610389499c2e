using System.Collections;
using System.IO;
using ElroLin;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Sends a file to the server (a form with the file under "file") or fetches one into the data
/// folder, one transfer at a time, telling aEvent of each step; Progress and SProgress tell how
/// much is done.
/// </summary>
public class EkDownloaderManager : MonoBehaviour
{
    public delegate void StatusDelegate(UploadAndDownloadStatus status);

    private static EkDownloaderManager instance;

    /// <summary>
    /// Told of each step of the transfer.
    /// </summary>
    public StatusDelegate aEvent;

    /// <summary>
    /// Where the last download was saved.
    /// </summary>
    public string downloadpath = string.Empty;

    /// <summary>
    /// Share of the transfer done, 0 to 1.
    /// </summary>
    public float Progress;

    public static EkDownloaderManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("EkDownloaderManager").AddComponent<EkDownloaderManager>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public string SProgress
    {
        get { return (int)(Progress * 100) + "%"; }
    }

    /// <summary>
    /// Stops the transfer under way and forgets its listener and results.
    /// </summary>
    public void reset()
    {
        StopAllCoroutines();
        aEvent = null;
        downloadpath = string.Empty;
        Progress = 0f;
    }

    /// <summary>
    /// Uploads the bytes (or, without them, the file at localPath) under fileName.
    /// </summary>
    public void uploadFile1(string url, string localPath, string fileName, byte[] bytes)
    {
        WWWForm form = new WWWForm();
        form.AddBinaryData("file", bytes ?? File.ReadAllBytes(localPath), fileName);
        StartCoroutine(send(UnityWebRequest.Post(url, form), true));
    }

    /// <summary>
    /// Uploads the file at path under its own name into the server's folder.
    /// </summary>
    public void uploadFile2(string url, string folder, string path)
    {
        WWWForm form = new WWWForm();
        form.AddField("folder", folder);
        form.AddBinaryData("file", File.ReadAllBytes(path), Path.GetFileName(path));
        StartCoroutine(send(UnityWebRequest.Post(url, form), true));
    }

    /// <summary>
    /// Fetches url into the data folder under its file name, which downloadpath then names.
    /// </summary>
    public void downloadFile(string url)
    {
        downloadpath = Path.Combine(Application.persistentDataPath, url.Substring(url.LastIndexOf('/') + 1));
        StartCoroutine(send(UnityWebRequest.Get(url), false));
    }

    private IEnumerator send(UnityWebRequest www, bool upload)
    {
        Progress = 0f;
        report(upload ? UploadAndDownloadStatus.Uploading : UploadAndDownloadStatus.Downloading);
        www.SendWebRequest();
        while (!www.isDone)
        {
            Progress = upload ? www.uploadProgress : www.downloadProgress;
            yield return null;
        }
        // The server answers an upload with its "success".
        if (www.isError || upload && !bool.Parse(JsonUtil.FromJson(www.downloadHandler.text)["success"].ToString()))
        {
            report(upload ? UploadAndDownloadStatus.UploadError : UploadAndDownloadStatus.DownloadError);
            yield break;
        }
        Progress = 1f;
        if (upload)
        {
            report(UploadAndDownloadStatus.UploadOver);
            yield break;
        }
        report(UploadAndDownloadStatus.DownloadOver);
        File.WriteAllBytes(downloadpath, www.downloadHandler.data);
        report(UploadAndDownloadStatus.DownloadSaved);
    }

    private void report(UploadAndDownloadStatus status)
    {
        if (aEvent != null) aEvent(status);
    }
}
