/*
 * Edits the user's study start date in a popup box. Start copies the stored Startlearndate into
 * the text field once, and the field's change listener shows the clear icon and enables Done while
 * the text is non-empty and differs from that value. Done shows a wait message through a loading
 * job whose finished callback posts the new value to the server's updateuser endpoint. The
 * response handler shows a fade message if the request fails. On success it replaces the local
 * ek_users row with the returned user data and animates the box out with FinishDone. Awake wires
 * the buttons once, while OnEnable and OnDisable add and remove the text listener.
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
public class EkPersonStudyDate : MonoBehaviour
{
    /// <summary>
    /// Popup root. It needs a GEAnim component for MoveIn and MoveOut, and Start activates it.
    /// </summary>
    [SerializeField]
    private GameObject mainBox;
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
    /// Set through FinishDone and run only after a successful update. It stays null unless a caller
    /// assigns it.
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
        // OnDisable clears all listeners added in code to this event, so each enable leaves a
        // single registration.
        textField.onValueChanged.AddListener(usernameOnValueChanged);
       

    }
    private void OnDisable()
    {
        textField.onValueChanged.RemoveAllListeners();
      

    }


    void Awake()
    {
        // Done begins disabled in the GreenColor(0.5f) style until an edit differs from the stored
        // date.
        doneButton.enabled = false;
        doneText.color = EkInitManager.Instance.GreenColor(0.5f);
        doneButton.onClick.AddListener(delegate () {
            OnDoneButton();
        });
        clearButton.onClick.AddListener(delegate () {
            OnClearButton();
        });
        // hiddenJobBox() with no argument passes a null finish, so leaving by Back skips
        // FinishDone.
        backButton.onClick.AddListener(delegate () {
             
            hiddenJobBox();
        });

     


    }

    void Start()
    {
        // The field is filled here only once, in Start. showStudyDateBox does not refresh it, so
        // text typed on an earlier visit remains when the box is shown again.
        if (EkInitManager.Instance.User != null)
        {
            textField.text = EkInitManager.Instance.User.Startlearndate;
        }
        mainBox.SetActive(true);
    

    }



    public void OnDoneButton()
    {
        // Empty text shows the empty-date message. Text equal to the stored Startlearndate returns
        // without any request or message.
        if (!string.IsNullOrEmpty(textField.text))
        {
            if (EkInitManager.Instance.User == null || textField.text.CompareTo( EkInitManager.Instance.User.Startlearndate) != 0)
            {
                LoadingJobData  jobData = new LoadingJobData(string.Empty);
                jobData.PutExtra("message", "请稍等...");
                // Everything inside this callback runs when the loading job calls back, so the
                // value posted is whatever the field holds at that moment.
                jobData.finishedDelegate = delegate (List<object> datas, LoadingJobController owner)
                {
                    List<string> relativeUrl = new List<string>();
                    relativeUrl.Add(EkInitManager.Instance.BaseServerUrl);
                    relativeUrl.Add("register");
                    relativeUrl.Add("updateuser");

                    Dictionary<string, string> formData = new Dictionary<string, string>();
                    // The id is read from Register, with "0" when none is stored.
                    formData.Add("userid",Register.GetString("userid", "0"));
                    // The server picks the column to update from rowname.
                    formData.Add("rowname", "startlearndate");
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
                        // Close is called before any branch, so it runs on connection failure, on
                        // error and on success alike.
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
                                    if (wwwDic["udata"] != null)
                                    {
                                        // The stored randomid goes into a quoted SQL literal with
                                        // single quotes doubled, so x'y becomes 'x''y'. The first
                                        // matching ek_users row is removed and the row built from
                                        // udata is inserted.
                                        String whereStr = "WHERE randomid = '" + (Register.GetString("randomid", "0") ?? string.Empty).Replace("'", "''") + "'";
                                        ek_users[] users = EkInitManager.Instance.selectData_ek_users(whereStr);
                                        if (users != null)
                                        {
                                            ek_users olduser = users[0];
                                            EkInitManager.Instance.deleteData_ek_users(olduser);
                                        }
                                        IDictionary newDic = wwwDic["udata"] as IDictionary;
                                        ek_users newUser = JsonUtil.FromJson<ek_users>(newDic);
                                        EkInitManager.Instance.inseartData_ek_users(newUser);
                                        EkInitManager.Instance.User = null;
                                    }
                                
                                    // Reached after any successful response, with or without
                                    // udata. Failure branches show a message and keep the box
                                    // open.
                                    hiddenJobBox(FinishDone);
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
            jobData.PutExtra("message", "入学年份不能为空！");
            SceneManager.Instance.LoadingJob(jobData);

        }
    }
    /// <summary>
    /// Clearing the text triggers onValueChanged, which disables Done.
    /// </summary>
    public void OnClearButton()
    {
        textField.text = string.Empty;
        clear.SetActive(false);

    }


    /// <summary>
    /// No reset runs here, unlike the other edit boxes; the box animates in with the field as it
    /// is.
    /// </summary>
    public void showStudyDateBox()
    {
        Debug.Log("showStudyDateBox");
       
        StartCoroutine(MoveIn(mainBox, 0.0f));
    }

    public void hiddenStudyDateBox()
    {
        StartCoroutine(MoveOut(mainBox));
    }

    public void hiddenJobBox(FinishDelegate finish=null)
    {
        StartCoroutine(MoveOut(mainBox,finish));
    }


    /// <summary>
    /// Waits time seconds (zero from showStudyDateBox), then resets the GEAnim and plays its
    /// move-in on the box and its children.
    /// </summary>
    IEnumerator MoveIn(GameObject box, float time)
    {

        yield return new WaitForSeconds(time);
        GEAnim anim = box.GetComponent<GEAnim>();
        anim.Reset();



        anim.MoveIn(eGUIMove.SelfAndChildren);

    }

    /// <summary>
    /// Waits one frame before playing the move-out; this overload takes no callback and serves
    /// hiddenStudyDateBox.
    /// </summary>
    IEnumerator MoveOut(GameObject box)
    {

        yield return null;
        GEAnim anim = box.GetComponent<GEAnim>();

        anim.MoveOut(eGUIMove.SelfAndChildren);
    }
    /// <summary>
    /// finish runs immediately after MoveOut is started, not after the animation has finished.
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
    /// Empty text hides clear and disables Done. Non-empty text shows clear and enables Done when
    /// it differs from Startlearndate or no User is loaded. A match with the stored date changes
    /// nothing, so Done may stay enabled, and OnDoneButton then ignores the press.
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
            if (EkInitManager.Instance.User == null || textField.text.CompareTo( EkInitManager.Instance.User.Startlearndate) != 0)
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
