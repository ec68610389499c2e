/*
 * Lets the user edit the job in EkInitManager.Instance.User.Job and save it to the server,
 * following the introduction editor's flow with rowname "job". Awake wires the Done, clear and
 * back buttons. The text handler also shows the clear control whenever the field holds text. On a
 * successful post, the returned datavalue is stored in Register under "userjob", the local
 * ek_users row is replaced from udata and the cached User is cleared. The panel then slides out
 * and FinishDone runs. showJobBox reloads the field from User before the panel slides in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElroLin;
using EvroRo;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class EkPersonJob : MonoBehaviour
{
    public delegate void FinishDelegate();

    [SerializeField] private GameObject jobBox;

    [SerializeField] private Button backButton;

    [SerializeField] private Button doneButton;

    [SerializeField] private Text doneText;

    [SerializeField] private InputField textField;

    [SerializeField] private GameObject clear;

    /// <summary>
    /// Clicking it empties the field through OnClearButton. The clear object itself is shown and
    /// hidden by usernameOnValueChanged.
    /// </summary>
    [SerializeField] private Button clearButton;

    private FinishDelegate mFinishDone;

    public FinishDelegate FinishDone
    {
        get { return mFinishDone; }
        set { mFinishDone = value; }
    }

    private void OnEnable()
    {
        textField.onValueChanged.AddListener(usernameOnValueChanged);
    }

    private void OnDisable()
    {
        textField.onValueChanged.RemoveAllListeners();
    }

    private void Awake()
    {
        // Done begins disabled and dimmed with GreenColor(.5f) until the text handler sees a
        // changed, nonempty job.
        doneButton.enabled = false;
        doneText.color = EkInitManager.Instance.GreenColor(.5f);
        doneButton.onClick.AddListener(delegate { OnDoneButton(); });
        clearButton.onClick.AddListener(delegate { OnClearButton(); });
        // hiddenJobBox() binds to the parameterless overload rather than the one with an optional
        // finish, because C# prefers the candidate needing no default argument. Backing out
        // therefore runs no FinishDone.
        backButton.onClick.AddListener(delegate { hiddenJobBox(); });
    }

    private void Start()
    {
        jobBox.SetActive(true);
    }

    private void reset()
    {
        // Assigning a different text fires the text handler, which updates Done and the clear
        // control. With no User the old text stays.
        if (EkInitManager.Instance.User != null) textField.text = EkInitManager.Instance.User.Job;
    }

    /// <summary>
    ///     修改个人职业
    /// </summary>
    public void OnDoneButton()
    {
        if (!string.IsNullOrEmpty(textField.text))
        {
            // A null User makes any nonempty text a change. Text equal to Job returns without a
            // request or a message.
            if (EkInitManager.Instance.User == null || textField.text.CompareTo(EkInitManager.Instance.User.Job) != 0)
            {
                var job = new LoadingJobData(string.Empty);
                job.PutExtra("message", "请稍等...");
                // Everything below runs when SceneManager completes the wait job, so the posted
                // value is whatever textField.text holds at that moment.
                job.finishedDelegate = delegate (List<object> a, LoadingJobController b)
                {
                    var url = new List<string>();
                    url.Add(EkInitManager.Instance.BaseServerUrl);
                    url.Add("register");
                    url.Add("updateuser");
                    var data = new Dictionary<string, string>();
                    data.Add("userid", Register.GetString("userid", "0"));
                    data.Add("rowname", "job");
                    data.Add("value", textField.text);

                    var headers = new Dictionary<string, string>();
                    headers.Add("Content-Type", "application/json");
                    var assembleUrl = Http.CreateURL(url);
                    var request = new HttpData(assembleUrl);
                    request.headers = headers;
                    request.datas = data;
                    request.popUp = false;
                    request.finishedDelegate = delegate (UnityWebRequest www)
                    {
                        SceneManager.Instance.Close();
                        // Null and error responses each queue their own fading message and leave
                        // the panel open with its text.
                        if (www == null)
                        {
                            var jobData = new LoadingJobData(string.Empty);
                            jobData.dialogType = DialogType.FadeInOrOut;
                            jobData.PutExtra("message", "连接用户服务器失败！");
                            SceneManager.Instance.LoadingJob(jobData);
                        }
                        else if (www.isError)
                        {
                            var jobData = new LoadingJobData(string.Empty);
                            jobData.dialogType = DialogType.FadeInOrOut;
                            jobData.PutExtra("message", "连接用户服务器超时！");
                            SceneManager.Instance.LoadingJob(jobData);
                        }
                        else
                        {
                            Debug.Log(www.downloadHandler.text);
                            var jsonNode = JsonUtil.FromJson(www.downloadHandler.text);
                            // bool.Parse throws FormatException unless success reads True or
                            // False, in any letter case.
                            if (bool.Parse(jsonNode["success"].ToString()))
                            {
                                // datavalue is checked independently of udata, so a response with
                                // datavalue but no udata still updates "userjob".
                                if (jsonNode["datavalue"] != null)
                                    Register.SetString("userjob", jsonNode["datavalue"].ToString());

                                if (jsonNode["udata"] != null)
                                {
                                    // 标记删除
                                    var selection = "WHERE randomid = '" + (Register.GetString("randomid", "0") ?? string.Empty).Replace("'", "''") + "'";
                                    // The clause above doubles single quotes in the stored
                                    // randomid, so o'k gives WHERE randomid = 'o''k'. Only the
                                    // first matching row is deleted before the udata row is
                                    // inserted.
                                    var users = EkInitManager.Instance.selectData_ek_users(selection);
                                    if (users != null)
                                    {
                                        var user = users[0];
                                        EkInitManager.Instance.deleteData_ek_users(user);
                                    }

                                    var node = jsonNode["udata"] as IDictionary;
                                    var userOut = JsonUtil.FromJson<ek_users>(node);
                                    EkInitManager.Instance.inseartData_ek_users(userOut);

                                    // After this, code here sees no User: reset keeps the field,
                                    // and any nonempty text counts as changed.
                                    EkInitManager.Instance.User = null;
                                    // end

                                    EkInitManager.Instance.processAssignment((int)Assignment.user, EkLessonExtraConstant.formatDate2(), "1530");
                                }
                                // Reached with or without udata. FinishDone fires one frame later,
                                // as the slide-out starts.
                                hiddenJobBox(FinishDone);
                            }
                            else
                            {
                                var jobData = new LoadingJobData(string.Empty);
                                jobData.dialogType = DialogType.FadeInOrOut;
                                jobData.PutExtra("message", "无法完成修改！");
                                SceneManager.Instance.LoadingJob(jobData);
                            }
                        }
                    };
                    HttpManager.Instance.Post(request);
                };
                SceneManager.Instance.LoadingJob(job);
            }
        }
        else
        {
            var jobData = new LoadingJobData(string.Empty);
            jobData.dialogType = DialogType.FadeInOrOut;
            jobData.PutExtra("message", "职业不能为空！");
            SceneManager.Instance.LoadingJob(jobData);
        }
    }

    public void OnClearButton()
    {
        textField.text = string.Empty;
        clear.SetActive(false);
    }

    public void showJobBox()
    {
        Debug.Log("showJobBox");
        // reset fills the field before MoveIn, so the panel enters showing the saved Job.
        reset();
        StartCoroutine(MoveIn(jobBox));
    }

    public void hiddenJobBox()
    {
        StartCoroutine(MoveOut(jobBox));
    }

    public void hiddenJobBox(FinishDelegate finish = null)
    {
        StartCoroutine(MoveOut(jobBox, finish));
    }

    private IEnumerator MoveIn(GameObject box, float time = 0.0f)
    {
        yield return new WaitForSeconds(time);
        var anim = box.GetComponent<GEAnim>();
        anim.Reset();
        anim.MoveIn(eGUIMove.SelfAndChildren);
    }

    private IEnumerator MoveOut(GameObject box)
    {
        yield return null;
        var anim = box.GetComponent<GEAnim>();
        anim.MoveOut(eGUIMove.SelfAndChildren);
    }

    private IEnumerator MoveOut(GameObject box, FinishDelegate finish = null)
    {
        yield return null;
        var anim = box.GetComponent<GEAnim>();
        anim.MoveOut(eGUIMove.SelfAndChildren);
        // finish is invoked in the same frame MoveOut starts, without waiting for the animation.
        if (finish != null) finish();
    }

    /// <summary>
    /// Reads textField.text and ignores str. Empty text hides clear and disables Done. Nonempty
    /// text shows clear and enables Done only if it differs from Job. Text equal to Job keeps
    /// Done's last state: with Job "dev", typing "devs" enables Done, and deleting back to "dev"
    /// leaves it enabled.
    /// </summary>
    private void usernameOnValueChanged(string str)
    {
        if (string.IsNullOrEmpty(textField.text))
        {
            if (clear.activeSelf) clear.SetActive(false);
            if (doneButton.enabled)
            {
                doneButton.enabled = false;
                doneText.color = EkInitManager.Instance.GreenColor(.5f);
            }
        }
        else
        {
            if (!clear.activeSelf) clear.SetActive(true);
            if (EkInitManager.Instance.User == null || textField.text.CompareTo(EkInitManager.Instance.User.Job) != 0)
            {
                if (doneButton.enabled) return;
                doneButton.enabled = true;
                doneText.color = EkInitManager.Instance.GreenColor( 1f);
            }
        }
    }
}
