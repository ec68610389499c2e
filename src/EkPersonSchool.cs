/*
 * Edits the user's school in a popup box. When shown, the box animates in with the stored school
 * filled in. While the user types, the clear icon and the Done button switch on or off. Done shows
 * a wait message through a loading job, and that job's finished callback posts the new value to
 * the server's updateuser endpoint. The response handler shows a fade message if the request
 * fails. On success it replaces the local ek_users row with the returned user data, animates the
 * box out and hands it FinishDone. Awake wires the buttons once, while OnEnable and OnDisable add
 * and remove the text listener.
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
public class EkPersonSchool : MonoBehaviour
{
    /// <summary>
    /// Root of the popup. MoveIn and MoveOut fetch its GEAnim with GetComponent, so the object must
    /// carry one, and Start activates it.
    /// </summary>
    [SerializeField]
    private GameObject schoolBox;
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
    /// Callback that runs after a successful update through hiddenJobBox. It stays null unless a
    /// caller sets FinishDone, and then nothing extra runs.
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
        // Paired with OnDisable, which removes every listener added in code to onValueChanged.
        // Disabling and re-enabling therefore never stacks copies of this handler.
        textField.onValueChanged.AddListener(usernameOnValueChanged);
       

    }
    private void OnDisable()
    {
        textField.onValueChanged.RemoveAllListeners();
      

    }


    void Awake()
    {
        // Done starts disabled and shown with GreenColor(0.5f). usernameOnValueChanged switches it
        // to GreenColor(1.0f) once the text differs from the stored school.
        doneButton.enabled = false;
        doneText.color = EkInitManager.Instance.GreenColor(0.5f);
        doneButton.onClick.AddListener(delegate () {
            OnDoneButton();
        });
        clearButton.onClick.AddListener(delegate () {
            OnClearButton();
        });
        // Calling hiddenJobBox() with no argument passes a null finish, so backing out never runs
        // FinishDone.
        backButton.onClick.AddListener(delegate () {
             
            hiddenJobBox();
        });

     


    }

    void Start()
    {

        schoolBox.SetActive(true);
    

    }

    /// <summary>
    /// Setting text fires onValueChanged while the listener is registered, so the clear icon and
    /// Done state follow the loaded school. With no User, the field keeps whatever it held before.
    /// </summary>
    private void reset()
    {
        if (EkInitManager.Instance.User != null)
        {
            textField.text = EkInitManager.Instance.User.School;
        }
    }

    public void OnDoneButton()
    {
        // Empty text shows the empty-school message and sends nothing. Text equal to the stored
        // school does nothing at all, so an unchanged value never reaches the server.
        if (!string.IsNullOrEmpty(textField.text))
        {
            if (EkInitManager.Instance.User == null || textField.text.CompareTo( EkInitManager.Instance.User.School) != 0)
            {
                LoadingJobData  jobData = new LoadingJobData(string.Empty);
                jobData.PutExtra("message", "请稍等...");
                // The request is assembled inside the loading job's finished callback, so
                // textField.text is read when that callback runs, not when Done was pressed.
                jobData.finishedDelegate = delegate (List<object> datas, LoadingJobController owner)
                {
                    List<string> relativeUrl = new List<string>();
                    relativeUrl.Add(EkInitManager.Instance.BaseServerUrl);
                    relativeUrl.Add("register");
                    relativeUrl.Add("updateuser");

                    Dictionary<string, string> formData = new Dictionary<string, string>();
                    // userid falls back to "0" when Register holds none. rowname names the field
                    // being changed and value carries the new school.
                    formData.Add("userid",Register.GetString("userid", "0"));
                    formData.Add("rowname", "school");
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
                        // Close runs first on every outcome, before any result message or the
                        // closing animation.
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
                                // The success value is turned into text and parsed with
                                // bool.Parse, which accepts true or false in any letter case.
                                if (bool.Parse(wwwDic["success"].ToString()))
                                {
                                    if (wwwDic["udata"] != null)
                                    {
                                        // The stored randomid is placed inside a quoted SQL
                                        // literal with each single quote doubled, so ab'c becomes
                                        // 'ab''c'. Only the first matching row is deleted before
                                        // the returned udata is parsed and inserted.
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

                                    // Success closes the box whether or not udata came back. Every
                                    // failure path only shows a message and leaves the box open.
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
            jobData.PutExtra("message", "学校不能为空！");
            SceneManager.Instance.LoadingJob(jobData);

        }
    }
    /// <summary>
    /// Emptying the field also fires onValueChanged, which disables Done.
    /// </summary>
    public void OnClearButton()
    {
        textField.text = string.Empty;
        clear.SetActive(false);

    }


    /// <summary>
    /// reset runs before the box animates in, so leftover text from an earlier visit is replaced
    /// whenever a User exists.
    /// </summary>
    public void showSchoolBox()
    {
        Debug.Log("showSchoolBox");
        reset();

        StartCoroutine(MoveIn(schoolBox, 0.0f));
    }

    public void hiddenSchoolBox()
    {
        StartCoroutine(MoveOut(schoolBox));
    }

    public void hiddenJobBox(FinishDelegate finish=null)
    {
        StartCoroutine(MoveOut(schoolBox,finish));
    }


    /// <summary>
    /// Waits time seconds, then resets the GEAnim and plays its move-in on the box and its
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
    /// finish is invoked right after MoveOut is started, in the same step, not when the animation
    /// ends.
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
    /// Non-empty text enables Done only when it differs from the stored school or no User is
    /// loaded. Text equal to the stored school leaves Done as it was, so a button enabled by an
    /// earlier edit stays enabled, and OnDoneButton then ignores the press.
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
            if (EkInitManager.Instance.User == null || textField.text.CompareTo( EkInitManager.Instance.User.School) != 0)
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
