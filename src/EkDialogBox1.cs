using System.Collections;
using System.Collections.Generic;
using System.IO;
using ElroLin;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// The dialog scene's controller: shows a job's popup by its dialogType. A wait popup stays until
/// it is closed; a toast closes itself; the buttons close the dialog and then run the job's
/// "delegate" list (button1 confirms; SelectTwo runs the delegate of the button pressed).
/// </summary>
public class EkDialogBox1 : EkSceneController
{
    public delegate void ButtonDelegate(bool value);

    /// <summary>
    /// How long a FadeInOrOut toast stays up.
    /// </summary>
    public static float ToastSeconds = 1.5f;

    [SerializeField] Text titleText;
    [SerializeField] Text messageText;
    [SerializeField] Button button0;
    [SerializeField] Button button1;
    [SerializeField] Text button0Text;
    [SerializeField] Text button1Text;

    public DialogType dialogType;
    private List<object> delegates;

    public override void OnSet(object data)
    {
        base.OnSet(data);
        LoadingJobData job = data as LoadingJobData;
        dialogType = job != null ? job.dialogType : DialogType.Yes;
        titleText.text = extra(job, "title");
        messageText.text = extra(job, "message");
        button0Text.text = extra(job, "button0message");
        button1Text.text = extra(job, dialogType == DialogType.YesAndDo ? "buttonmessage" : "button1message");
        delegates = job != null ? job.GetExtra("delegate") as List<object> : null;
        bool two = dialogType == DialogType.YesOrNo || dialogType == DialogType.SelectTwo;
        bool one = dialogType == DialogType.Yes || dialogType == DialogType.BigYes || dialogType == DialogType.YesAndDo;
        button0.gameObject.SetActive(two);
        button1.gameObject.SetActive(two || one);
        button0.onClick.AddListener(() => click(0, false));
        button1.onClick.AddListener(() => click(dialogType == DialogType.SelectTwo ? 1 : 0, true));
        if (dialogType == DialogType.FadeInOrOut) StartCoroutine(fade());
        if (dialogType == DialogType.Download) StartCoroutine(download(extra(job, "download")));
    }

    private static string extra(LoadingJobData job, string key)
    {
        object value = job != null ? job.GetExtra(key) : null;
        return value != null ? value.ToString() : string.Empty;
    }

    /// <summary>
    /// Closes the dialog, then runs the delegate at index when the button has one.
    /// </summary>
    private void click(int index, bool value)
    {
        SceneManager.Instance.Close(this, () =>
        {
            if (dialogType == DialogType.YesOrNo && !value) return;
            if (delegates != null && index < delegates.Count && delegates[index] is ButtonDelegate)
            {
                ((ButtonDelegate)delegates[index])(value);
            }
        });
    }

    private IEnumerator fade()
    {
        yield return new WaitForSeconds(ToastSeconds);
        OnClickClose();
    }

    /// <summary>
    /// Saves the file under persistentDataPath by its name in the URL and tells the delegate
    /// whether that worked.
    /// </summary>
    private IEnumerator download(string url)
    {
        UnityWebRequest www = UnityWebRequest.Get(url);
        yield return www.SendWebRequest();
        bool ok = !www.isError;
        if (ok)
        {
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, Path.GetFileName(new System.Uri(url).LocalPath)), www.downloadHandler.data);
        }
        click(0, ok);
    }
}
