/*
 * Edits the user's username or nickname in a popup box, allowing at most one successful change per
 * calendar month. showUserNameBox loads the stored name and animates the box in, and the text
 * listener toggles the clear icon and the Done button. Done first checks the namedate tick stamp
 * in Register, then shows a wait message through a loading job whose finished callback posts the
 * new name to the server's updateuser endpoint. On success the handler stores the returned name,
 * replaces the local ek_users row, records the change and stamps namedate with the current ticks.
 * It then animates the box out and hands it FinishDone. Awake wires the buttons once, and OnEnable
 * and OnDisable manage the text listener.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using ElroLin;
using EvroRo;
using System;

/// <summary>
/// 弹窗的核心代码
/// 负责管理弹窗的弹出和收起，灵活度一般。
/// </summary>
public class EkPersonUserName : MonoBehaviour
{
    /// <summary>
    /// Popup root. It must carry a GEAnim for MoveIn and MoveOut, and Start activates it.
    /// </summary>
    [SerializeField]
    private GameObject usernameBox;
    [SerializeField]
    private Button backButton;
    [SerializeField]
    private Button doneButton;
    [SerializeField]
    private Text doneText;
    [SerializeField]
    private InputField textField;

    [SerializeField]
    private GameObject clear;
    [SerializeField]
    private Button clearButton;

   
    public delegate void FinishDelegate();
    /// <summary>
    /// Run after a successful rename only. It stays null unless assigned through FinishDone.
    /// </summary>
    private FinishDelegate mFinishDone;

    public FinishDelegate FinishDone
    {
        get
        {
            return mFinishDone;
        }

        set
        {
            mFinishDone = value;
        }
    }

    private void OnEnable()
    {
        // OnDisable removes all listeners added in code to onValueChanged, so re-enabling leaves a
        // single registration.
        textField.onValueChanged.AddListener(usernameOnValueChanged);


    }
    private void OnDisable()
    {
        textField.onValueChanged.RemoveAllListeners();


    }


    void Awake()
    {
        // Done is disabled and drawn with GreenColor(0.5f) until the text differs from the stored
        // username.
        doneButton.enabled = false;
        doneText.color = EkInitManager.Instance.GreenColor(0.5f);
        doneButton.onClick.AddListener(delegate () {
            OnDoneButton();
        });
        clearButton.onClick.AddListener(delegate () {
            OnClearButton();
        });
        backButton.onClick.AddListener(delegate () {
             
            // With no argument, overload resolution picks the parameterless hiddenUserNameBox, so
            // Back never runs FinishDone.
            hiddenUserNameBox();
        });




    }

    void Start()
    {

        usernameBox.SetActive(true);
    

    }

    /// <summary>
    /// Setting text fires onValueChanged while the listener is registered, updating the clear icon
    /// and Done. Without a User the field keeps its old text.
    /// </summary>
    private void reset()
    {
        if (EkInitManager.Instance.User != null)
        {
            textField.text = EkInitManager.Instance.User.Username;
        }
    }

    public void OnDoneButton()
    {
        // "0" means no stamp. Otherwise the stored ticks are rebuilt into a DateTime and compared
        // with DateTime.Now by year and month. A stamp from earlier this month blocks the change,
        // while one from the same month of another year passes because Year differs. The limit
        // check runs before the empty check, so a blocked user sees only the monthly-limit
        // message.
        if (Register.GetString("namedate", "0") != "0")
        {
            DateTime olddate = new DateTime(long.Parse(Register.GetString("namedate", "0")));
            if (olddate.Year == System.DateTime.Now.Year)
            {
                if (olddate.Month == System.DateTime.Now.Month)
                {

                    LoadingJobData jobData1 = new LoadingJobData(string.Empty);
                    jobData1.dialogType = DialogType.FadeInOrOut;
                    jobData1.PutExtra("message", "用户名/昵称每个月只能修改一次!");
                    SceneManager.Instance.LoadingJob(jobData1);
                    return;
                }
            }
          
        }
          if (!string.IsNullOrEmpty(textField.text))
        {
            // Text equal to the stored username returns without a request or message.
            if (EkInitManager.Instance.User == null || textField.text.CompareTo( EkInitManager.Instance.User.Username) != 0)
            {
                LoadingJobData  jobData = new LoadingJobData(string.Empty);
                jobData.PutExtra("message", "请稍等...");
                // Built when the loading job calls back, so the name posted is the field's text at
                // that moment.
                jobData.finishedDelegate = delegate (List<object> datas, LoadingJobController owner)
                {
                    List<string> relativeUrl = new List<string>();
                    relativeUrl.Add(EkInitManager.Instance.BaseServerUrl);
                    relativeUrl.Add("register");
                    relativeUrl.Add("updateuser");

                    Dictionary<string, string> formData = new Dictionary<string, string>();
                    formData.Add("userid",Register.GetString("userid", "0"));
                    formData.Add("rowname", "username");
                    formData.Add("value", textField.text);

                    Dictionary<string, string> headers = new Dictionary<string, string>();
                    headers.Add("Content-Type", "application/json");

                    string url = Http.CreateURL(relativeUrl, null, null);
                    HttpData data = new HttpData(url);
                    data.headers = headers;
                    data.datas = formData;
                    data.popUp = false;
                    data.finishedDelegate = delegate (UnityEngine.Networking.UnityWebRequest www)
                    {
                        // Close runs first on every outcome, before any message or animation.
                        SceneManager.Instance.Close();
                        if (www == null)
                        { //连接服务器失败
                            LoadingJobData jobData1 = new LoadingJobData(string.Empty);
                            jobData1.dialogType = DialogType.FadeInOrOut;
                            jobData1.PutExtra("message", "连接用户服务器失败！");
                            SceneManager.Instance.LoadingJob(jobData1);
                        }
                        else
                        {
                            //请求成功，处理请求回来的数据
                            if (www.isError)
                            { //连接超时
                                LoadingJobData jobData1 = new LoadingJobData(string.Empty);
                                jobData1.dialogType = DialogType.FadeInOrOut;
                                jobData1.PutExtra("message", "连接用户服务器超时！");
                                SceneManager.Instance.LoadingJob(jobData1);
                            }
                            else
                            {

                                Debug.Log(www.downloadHandler.text);
                                IDictionary wwwDic = JsonUtil.FromJson(www.downloadHandler.text);
                                // bool.Parse on the text of success accepts true or false in any
                                // letter case.
                                if (bool.Parse(wwwDic["success"].ToString()))
                                {
                                    if (wwwDic["datavalue"] != null)
                                    {
                                        // When the server returns datavalue, it becomes the
                                        // username kept in Register.
                                        Register.SetString("username", wwwDic["datavalue"].ToString());
                                    }
                                    if (wwwDic["udata"] != null)
                                    {
                                        // The stored randomid goes into a quoted SQL literal with
                                        // single quotes doubled, so a'b becomes 'a''b'. The first
                                        // matching ek_users row is deleted before the new one is
                                        // inserted.
                                        String whereStr = "WHERE randomid = '" + (Register.GetString("randomid", "0") ?? string.Empty).Replace("'", "''") + "'";
                                        ek_users[] users = EkInitManager.Instance.selectData_ek_users(whereStr);
                                        if (users != null)
                                        {
                                            ek_users olduser = users[0];
                                            EkInitManager.Instance.deleteData_ek_users(olduser);
                                        }
                                        // resetUser runs between the delete and the insert.
                                        // processAssignment is then called with Assignment.user,
                                        // the date from formatDate2 and the fixed string passed as
                                        // the last argument.
                                        EkInitManager.Instance.resetUser();
                                        IDictionary newDic = wwwDic["udata"] as IDictionary;
                                        ek_users newUser = JsonUtil.FromJson<ek_users>(newDic);
                                        EkInitManager.Instance.inseartData_ek_users(newUser);
                                        EkInitManager.Instance.User = null;
                                        EkInitManager.Instance.processAssignment((int)Assignment.user, EkLessonExtraConstant.formatDate2(), "1523");

                                    }

                                    // The stamp is written only after a successful response, so
                                    // failed or refused attempts do not use up the month's change.
                                    Register.SetString("namedate", DateTime.Now.Ticks.ToString());
                                    hiddenUserNameBox(FinishDone);
                                }
                                else
                                {
                                    LoadingJobData jobData1 = new LoadingJobData(string.Empty);
                                    jobData1.dialogType = DialogType.FadeInOrOut;
                                    jobData1.PutExtra("message", "无法完成修改！");
                                    SceneManager.Instance.LoadingJob(jobData1);
                                }

                            }
                        }
                    };
                    HttpManager.Instance.Post(data);

                };


                SceneManager.Instance.LoadingJob(jobData);
            }



        }
        else
        {
            LoadingJobData jobData = new LoadingJobData(string.Empty);
            jobData.dialogType = DialogType.FadeInOrOut;
            jobData.PutExtra("message", "用户名/昵称不能为空!");
            SceneManager.Instance.LoadingJob(jobData);

        }
    }
    /// <summary>
    /// Emptying the field fires onValueChanged, which disables Done.
    /// </summary>
    public void OnClearButton()
    {
        textField.text = string.Empty;
        clear.SetActive(false);

    }


    /// <summary>
    /// reset runs before the animation, so the field always shows the stored name when a User
    /// exists.
    /// </summary>
    public void showUserNameBox()
    {
        Debug.Log("showUserNameBox");
        reset();

        StartCoroutine(MoveIn(usernameBox, 0.0f));
    }

    /// <summary>
    /// Calls the one-argument MoveOut overload, which takes no callback.
    /// </summary>
    public void hiddenUserNameBox()
    {
        StartCoroutine(MoveOut(usernameBox));
    }

    /// <summary>
    /// Passes finish to the two-argument MoveOut. Successful saves use this overload with
    /// FinishDone.
    /// </summary>
    public void hiddenUserNameBox(FinishDelegate finish=null)
    {
        StartCoroutine(MoveOut(usernameBox,finish));
    }


    /// <summary>
    /// Waits time seconds, then resets the GEAnim and plays the move-in on the box and its
    /// children.
    /// </summary>
    IEnumerator MoveIn(GameObject box, float time)
    {

        yield return new WaitForSeconds(time);
        GEAnim anim = box.GetComponent<GEAnim>();
        anim.Reset();



        anim.MoveIn(eGUIMove.SelfAndChildren);

    }

    IEnumerator MoveOut(GameObject box)
    {

        yield return null;
        GEAnim anim = box.GetComponent<GEAnim>();

        anim.MoveOut(eGUIMove.SelfAndChildren);
    }
    /// <summary>
    /// finish runs right after MoveOut is started, not when the animation completes.
    /// </summary>
    IEnumerator MoveOut(GameObject box, FinishDelegate finish = null)
    {
        yield return null;
        GEAnim anim = box.GetComponent<GEAnim>();

        anim.MoveOut(eGUIMove.SelfAndChildren);

        if (finish != null)
        {
            finish();
        }
    }

    /// <summary>
    /// Non-empty text enables Done only when it differs from the stored username or no User is
    /// loaded. Text equal to the stored name leaves Done unchanged, so an earlier edit can leave it
    /// enabled, and OnDoneButton then ignores the press.
    /// </summary>
    private void usernameOnValueChanged(string str)
    {//文字变化

        if (string.IsNullOrEmpty(textField.text))
        {
            if (clear.activeSelf)
            {
                clear.SetActive(false);
            }
            if (doneButton.enabled)
            {
                doneButton.enabled = false;
                doneText.color = EkInitManager.Instance.GreenColor(0.5f);
            }
        }
        else
        {
            if (!clear.activeSelf)
            {
                clear.SetActive(true);
            }
            if (EkInitManager.Instance.User == null || textField.text.CompareTo( EkInitManager.Instance.User.Username) != 0)
            {
                if (!doneButton.enabled)
                {
                    doneButton.enabled = true;
                    doneText.color = EkInitManager.Instance.GreenColor(1.0f);
                }
            }

            }
    
    }

   
}
