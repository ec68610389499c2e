/*
 * Lets the user edit the profile introduction in EkInitManager.Instance.User.Info and save it to
 * the server. Awake wires the buttons and leaves Done disabled, and usernameOnValueChanged enables
 * it once the text is nonempty and differs from the saved Info. OnDoneButton queues a wait job
 * whose callback posts the text to register/updateuser as rowname "info". On success the local
 * ek_users row is replaced with the returned udata, the cached User is cleared, and the panel
 * slides out before FinishDone runs. showInfoBox reloads the field from User before the panel
 * slides in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElroLin;
using EvroRo;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class EkPersonInfo : MonoBehaviour
{
    public delegate void FinishDelegate();

    [SerializeField] private GameObject infoBox;

    [SerializeField] private Button backButton;

    [SerializeField] private Button doneButton;

    [SerializeField] private Text doneText;

    [SerializeField] private InputField textField;

    [SerializeField] private GameObject clear;

    private FinishDelegate mFinishDone;

    public FinishDelegate FinishDone
    {
        get { return mFinishDone; }
        set { mFinishDone = value; }
    }

    private void OnEnable()
    {
        // OnDisable removes all runtime listeners, so each enable leaves this handler subscribed
        // once.
        textField.onValueChanged.AddListener(usernameOnValueChanged);
    }

    private void OnDisable()
    {
        textField.onValueChanged.RemoveAllListeners();
    }

    private void Awake()
    {
        // Done starts disabled and drawn with GreenColor(.5f). usernameOnValueChanged switches the
        // flag and the color together, using GreenColor(1f) for the enabled state.
        doneButton.enabled = false;
        doneText.color = EkInitManager.Instance.GreenColor(.5f);
        doneButton.onClick.AddListener(delegate { OnDoneButton(); });
        // Going back starts the slide-out with no callback, so nothing is saved and FinishDone
        // does not run.
        backButton.onClick.AddListener(delegate { hiddenJobBox(); });
    }

    private void Start()
    {
        infoBox.SetActive(true);
    }

    private void reset()
    {
        // With no loaded User the field keeps its previous text. Assigning a different text raises
        // onValueChanged, which recomputes Done.
        if (EkInitManager.Instance.User != null) textField.text = EkInitManager.Instance.User.Info;
    }

    /// <summary>
    ///     修改个人简介
    /// </summary>
    public void OnDoneButton()
    {
        // Empty text never reaches the server; the else branch shows a fading message instead.
        if (!string.IsNullOrEmpty(textField.text))
        {
            // A null User makes every nonempty text count as a change. Text equal to the saved
            // Info (CompareTo returns 0) does nothing and shows no message.
            if (EkInitManager.Instance.User == null || textField.text.CompareTo(EkInitManager.Instance.User.Info) != 0) 
            {
                // The request is built inside this job's finishedDelegate, so it is sent only when
                // SceneManager completes the wait job, and textField.text is read then rather than
                // at the click.
                var job = new LoadingJobData(string.Empty);
                job.PutExtra("message", "请稍等...");
                job.finishedDelegate = delegate (List<object> a, LoadingJobController b)
                {
                    var url = new List<string>();
                    url.Add(EkInitManager.Instance.BaseServerUrl);
                    url.Add("register");
                    url.Add("updateuser");
                    var data = new Dictionary<string, string>();
                    data.Add("userid", Register.GetString("userid", "0"));
                    data.Add("rowname", "info");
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
                        // A null response and an error response get different fading messages. In
                        // both cases the panel is not moved and the text stays for another try.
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
                            // bool.Parse accepts only "True" or "False", ignoring case and
                            // surrounding whitespace; any other text in success throws
                            // FormatException.
                            if (bool.Parse(jsonNode["success"].ToString()))
                            {
                                // Without udata the local cache is left untouched, yet the panel
                                // still slides out as after a full save.
                                if (jsonNode["udata"] != null)
                                {
                                    // 标记删除
                                    var selection = "WHERE randomid = '" + (Register.GetString("randomid", "0") ?? string.Empty).Replace("'", "''") + "'";
                                    // The clause above embeds the randomid kept in Register with
                                    // single quotes doubled, so o'k becomes WHERE randomid =
                                    // 'o''k'. A missing randomid becomes "0".
                                    var users = EkInitManager.Instance.selectData_ek_users(selection);
                                    // When rows come back, only the first one is deleted. When the
                                    // result is null, the udata row is just inserted.
                                    if (users != null)
                                    {
                                        var user = users[0];
                                        EkInitManager.Instance.deleteData_ek_users(user);
                                    }

                                    var node = jsonNode["udata"] as IDictionary;
                                    var userOut = JsonUtil.FromJson<ek_users>(node);
                                    EkInitManager.Instance.inseartData_ek_users(userOut);

                                    // With User null, reset leaves the field alone, and both
                                    // usernameOnValueChanged and OnDoneButton treat any nonempty
                                    // text as changed.
                                    EkInitManager.Instance.User = null;
                                    // end

                                    EkInitManager.Instance.processAssignment((int)Assignment.user, EkLessonExtraConstant.formatDate2(), "1526");
                                }
                                // FinishDone runs one frame later, right after the slide-out
                                // starts.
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
            jobData.PutExtra("message", "简介不能为空！");
            SceneManager.Instance.LoadingJob(jobData);
        }
    }

    public void OnClearButton()
    {
        textField.text = string.Empty;
        clear.SetActive(false);
    }

    public void showInfoBox()
    {
        Debug.Log("showInfoBox");
        reset();
        StartCoroutine(MoveIn(infoBox));
    }

    public void hiddenInfoBox()
    {
        StartCoroutine(MoveOut(infoBox));
    }

    public void hiddenJobBox(FinishDelegate finish = null)
    {
        StartCoroutine(MoveOut(infoBox, finish));
    }

    private IEnumerator MoveIn(GameObject box, float time = 0.0f)
    {
        yield return new WaitForSeconds(time);
        var anim = box.GetComponent<GEAnim>();
        anim.Reset();
        anim.MoveIn(eGUIMove.SelfAndChildren);
    }

    /// <summary>
    /// A one-argument call MoveOut(box) binds here rather than to the overload below, because C#
    /// prefers the candidate that needs no default argument.
    /// </summary>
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
        // finish runs in the same frame that MoveOut starts, without waiting for the animation.
        // EkPersonMain instead waits on GEAnim's AnimDone.
        if (finish != null) finish();
    }

    /// <summary>
    /// str is ignored and textField.text is read instead. Text equal to Info changes nothing, so
    /// Done keeps its last state: with Info "a", typing "ab" enables Done, and deleting back to "a"
    /// leaves it enabled.
    /// </summary>
    private void usernameOnValueChanged(string str)
    {
        if (string.IsNullOrEmpty(textField.text))
        {
            if (doneButton.enabled)
            {
                doneButton.enabled = false;
                doneText.color = EkInitManager.Instance.GreenColor(.5f);
            }
        } else
        {
            if(EkInitManager.Instance.User == null || textField.text.CompareTo(EkInitManager.Instance.User.Info) != 0)
            {
                if (doneButton.enabled) return;
                doneButton.enabled = true;
                doneText.color = EkInitManager.Instance.GreenColor(1f);
            }
        }
    }
}
