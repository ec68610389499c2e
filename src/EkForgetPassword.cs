/*
 * Drives a password-reset panel that validates a phone number, an SMS code and a repeated new
 * password, then posts the reset to the server. SendCode requests a code, which the callback
 * stores locally through EkInitManager before starting a 60-second countdown that disables the
 * send button. SubmitForgetPassword checks the inputs against those stored codes and posts the
 * phone, the new password and the stored userid. checkUserId fetches a userid when none is stored
 * yet. The time and isPrevLogin fields carry state between calls, and showForgetBox must run
 * before hiddenForgetBox so that isPrevLogin decides whether the login panel is reset on close.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.Events;
using EvroRo;
using ElroLin;

/// <summary>
/// 忘记密码界面(EkForgetPassword)
/// </summary>
public class EkForgetPassword : MonoBehaviour
{
    [SerializeField]
    private InputField phone;
    [SerializeField]
    private InputField code;
    [SerializeField]
    private InputField password;
    [SerializeField]
    private InputField password2;
    [SerializeField]
    private Button sendCodeBtn;
    [SerializeField]
    private Text sendCodeBtnText;
    [SerializeField]
    private Text logtext;
    [SerializeField]
    private GameObject forgetBox;
    /// <summary>
    /// Seconds left on the send-code countdown; 0 means no countdown is running, and initSet leaves
    /// the button label alone while it is above 0.
    /// </summary>
    private int time = 0;
    private bool issuccess = false;
    /// <summary>
    /// Set by showForgetBox; when true, closing the panel skips resetting EkLogin, and a successful
    /// reset does not clear the form.
    /// </summary>
    private bool isPrevLogin = false;
		
	/// <summary>
	/// Write-only; it fills the phone field directly, but a later initSet clears it and may refill
	/// it from EkInitManager.Instance.LoginPhone.
	/// </summary>
	public string Phone
	{
		set {
			phone.text = value;
		}
	}
    void OnEnable()
    {
        phone.onValueChanged.AddListener(phoneOnValueChanged);
        code.onValueChanged.AddListener(codeOnValueChanged);
        password.onValueChanged.AddListener(passwordOnValueChanged);
        password2.onValueChanged.AddListener(password2OnValueChanged);
        phone.onEndEdit.AddListener(phoneOnEndEdit);
    }

    void OnDisable()
    {
        // Only the value-changed listeners are removed here, so OnEnable adds them again without
        // doubling them after a disable and enable.
        phone.onValueChanged.RemoveAllListeners();
        password.onValueChanged.RemoveAllListeners();
        password2.onValueChanged.RemoveAllListeners();
        code.onValueChanged.RemoveAllListeners();
    }
    void Awake()
    {
        time = 0;
        issuccess = false;
    }
    // Use this for initialization
    void Start()
    {
        initSet();
    }
	/// <summary>
	/// Resets the form each time the panel opens; the button label is restored only when no
	/// countdown is running, so reopening the panel mid-countdown keeps the remaining seconds
	/// shown.
	/// </summary>
	void initSet()
	{
		logtext.text = string.Empty;
        phone.text = string.Empty;
        code.text = string.Empty;
        password.text = string.Empty;
        password2.text = string.Empty;
		if(time == 0)
		{
			sendCodeBtnText.text = "获取验证码";
		}
        phone.keyboardType = TouchScreenKeyboardType.NumberPad;
        code.keyboardType = TouchScreenKeyboardType.NumberPad;
        // Prefills the phone number last saved by phoneOnEndEdit.
        if (!string.IsNullOrEmpty(EkInitManager.Instance.LoginPhone))
        {
            phone.text = EkInitManager.Instance.LoginPhone;
        }
    }
    /// <summary>
    /// Takes the first length characters of a new GUID's text and prefixes "10"; with length 8 the
    /// result is "10" plus 8 hex digits, 10 characters in all, and a length above 36 throws.
    /// </summary>
    string createRandomString(int length)
    {
        string str = Guid.NewGuid().ToString().Substring(0, length);
        string userId = "10" + str;
        return userId;
    }

    /// <summary>
    /// Asks the server for a userid only while the stored userid is still "0"; when the device has
    /// no network, nothing is sent.
    /// </summary>
    public void checkUserId()
    {
        Action action = () =>
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                string clientDate;
                clientDate = DateTime.Now.Ticks + "";
                var dataURL = new List<string>();
                dataURL.Add(EkInitManager.Instance.BaseServerUrl);
                dataURL.Add("register");
                dataURL.Add("checkuser");
                var datas = new Dictionary<string, string>();
                datas.Add("regclientdate", clientDate);

                // 请求数据
                var headers = new Dictionary<string, string>();
                headers.Add("Content-Type", "application/json");
                string checkUserId_URL = Http.CreateURL(dataURL);
                HttpData data = new HttpData(checkUserId_URL);
                data.headers = headers;
                data.datas = datas;
                data.popUp = false;
                data.finishedDelegate = (UnityWebRequest www) =>
                {
                    if (www == null)
                    {
                        LoadingJobData loadingData = new LoadingJobData(string.Empty);
                        loadingData.dialogType = DialogType.FadeInOrOut;
                        loadingData.PutExtra("message", "连接用户服务器失败！");
                        SceneManager.Instance.LoadingJob(loadingData);
                        return;
                    }
                    else if (www.isError)
                    {
                        LoadingJobData loadingData = new LoadingJobData(string.Empty);
                        loadingData.dialogType = DialogType.FadeInOrOut;
                        loadingData.PutExtra("message", "连接用户服务器超时！");
                        SceneManager.Instance.LoadingJob(loadingData);
                        return;
                    }
                    Debug.Log(www.downloadHandler.text);
                    var dic_result = JsonUtil.FromJson(www.downloadHandler.text);
                    if (bool.Parse(dic_result["success"].ToString()))
                    {
                        // A userid of 0 from the server is not stored, so the stored value stays
                        // "0" and the retry below fires.
                        if (int.Parse(dic_result["userid"].ToString()) != 0)
                        {
                            Register.SetString("randomid", dic_result["datavalue"].ToString());
                            Register.SetString("userid", dic_result["userid"].ToString());
                        }
                        // Syncs the activity record: if none is stored locally, the server copy is
                        // inserted; otherwise the copy with the older clientdate is replaced.
                        if (dic_result["udata"] != null)
                        {
                            var dlocsql = "WHERE userid = " + Register.GetString("userid", "0");
                            ek_user_activity[] allactivity = EkInitManager.Instance.selectData_ek_user_activity(dlocsql);
                            if (allactivity == null)
                            {
                                var activity = dic_result["udata"] as IDictionary;
                                ek_user_activity result = JsonUtil.FromJson<ek_user_activity>(activity);
                                result.Systemid = result.Id;
                                EkInitManager.Instance.inseartData_ek_user_activity(result);
                            }
                            else
                            {
                                ek_user_activity activity = allactivity[0];
                                var activity_new = dic_result["udata"] as IDictionary;
                                DateTime localClientDate = new DateTime(long.Parse(activity.Clientdate));
                                DateTime serverClientDate = new DateTime(long.Parse(activity_new["clientdate"].ToString()));
                                TimeSpan ts = DateTime.Now - localClientDate;
                                TimeSpan ts_new = DateTime.Now - serverClientDate;
                                // Compares ages in whole days; a local record 5 days old against a
                                // server record 2 days old gives 5 >= 2, so the server copy
                                // replaces it, and equal ages also replace it.
                                if (ts.Days >= ts_new.Days)
                                {
                                    EkInitManager.Instance.deleteData_ek_user_activity(activity);
                                    ek_user_activity result = JsonUtil.FromJson<ek_user_activity>(activity_new);
                                    result.Systemid = result.Id;
                                    EkInitManager.Instance.inseartData_ek_user_activity(result);
                                }
                            }
                            EkInitManager.Instance.initCloudDB();
                        }
                    }
                    // Retries every 3 seconds, by method name, until a nonzero userid has been
                    // stored, including after a failed success flag; the null and error branches
                    // return earlier and do not retry.
                    if (Register.GetString("userid", "0") == "0")
                    {
                        //重试
                        Invoke("checkUserId", 3f);
                    }
                };

                HttpManager.Instance.Post(data);
            }
        };
        if (Register.GetString("userid", "0") == "0")
        {
            action();
        }
    }
    /// <summary>
    /// Validation stops at the first failure, so logtext shows only that check's message.
    /// </summary>
    public void SubmitForgetPassword()
    {
        if (!isValidatePhone())
        {
            return;
        }
        if (!isValidateCode())
        {
            return;
        }
        if (!isValidatePassword())
        {
            return;
        }
        // checkUserId starts an asynchronous request, while the reset below is posted straight
        // away and reads whatever userid is stored at that moment.
        if (Register.GetString("userid", "0") == "0")
        {
            checkUserId();
        }

        Action action = () =>
        {
            EkDialogManager.Instance.showLoadingBox("请稍等...");
            var dataURL = new List<string>();
            dataURL.Add(EkInitManager.Instance.BaseServerUrl);
            dataURL.Add("register");
            dataURL.Add("resetpassword");
            var datas = new Dictionary<string, string>();
            datas.Add("userid", Register.GetString("userid", "0"));
            datas.Add("phone", phone.text);
            datas.Add("password", password.text);

            // 请求数据
            var headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            string resetpassword_URL = Http.CreateURL(dataURL);
            HttpData data = new HttpData(resetpassword_URL);
            data.headers = headers;
            data.datas = datas;
            data.popUp = false;
            data.finishedDelegate = (UnityWebRequest www) =>
            {
                // The loading box is hidden before any other check, so it closes on null, failed
                // and successful responses alike.
                EkDialogManager.Instance.hiddenLoadingBox();
                if (www == null)
                {
                    return;
                }
                else if (www.isError)
                {
                    return;
                }
                Debug.Log(www.downloadHandler.text);
                var dic_result = JsonUtil.FromJson(www.downloadHandler.text);
                if (bool.Parse(dic_result["success"].ToString()))
                {
                    // When the panel was opened without isprev, the dialog's callback clears the
                    // form and closes it, and hiddenForgetBox then resets EkLogin; otherwise it
                    // only closes.
                    if (!isPrevLogin)
                    {
                        string messageStr = "重置密码成功，去登录！";
                        LoadingJobData loadingData = new LoadingJobData(string.Empty);
                        loadingData.dialogType = DialogType.Yes;
                        loadingData.PutExtra("message", messageStr);
                        SceneManager.Instance.LoadingJob(loadingData, null, a => {
                            //关闭忘记密码
                            initSet();
                            hiddenForgetBox();

                        });
                       
                    }
                    else
                    {
                        string messageStr = "重置密码成功！";
                        LoadingJobData loadingData = new LoadingJobData(string.Empty);
                        loadingData.dialogType = DialogType.Yes;
                        loadingData.PutExtra("message", messageStr);
                        SceneManager.Instance.LoadingJob(loadingData, null, a => {
                            hiddenForgetBox();
                        });
                    }
                }
                else
                {
                    // An error value of "400" gets its own dialog that closes the panel; any other
                    // error only shows a fading message.
                    if (dic_result["error"].ToString().CompareTo("400") == 0)
                    {//手机号还没有注册，让用户去注册界面
                        string messageStr = phone.text + " 尚未注册，去注册！";
                        LoadingJobData loadingData = new LoadingJobData(string.Empty);
                        loadingData.dialogType = DialogType.Yes;
                        loadingData.PutExtra("message", messageStr);
                        SceneManager.Instance.LoadingJob(loadingData, null, a => {
                            hiddenForgetBox();
                        });
                        return;
                    }
                    else
                    {//服务器出错
						LoadingJobData loadingData = new LoadingJobData(string.Empty);
						loadingData.dialogType = DialogType.FadeInOrOut;
						loadingData.PutExtra("message", "重置密码失败！");
						SceneManager.Instance.LoadingJob(loadingData);
                        return;
                    }
                }
            };

            HttpManager.Instance.Post(data);
        };
        action();
    }
    /// <summary>
    /// The validation and rate-limit checks run before the request, and the countdown starts only
    /// once a code has come back.
    /// </summary>
    public void SendCode()
    {
        if (!isValidatePhone())
        {
            return;
        }
        // With three or more codes recorded for this number, a new request is allowed only after
        // codeOvertime reports true, which also resets the counter; otherwise the request is
        // refused.
        if (EkInitManager.Instance.codeCount(phone.text) >= 3)//超过3次
        {
            if (EkInitManager.Instance.codeOvertime(String.Empty))//且超时
            {
                //重置次数
                EkInitManager.Instance.resetOvertimeCode();
            }
            else
            {
                //限制获取
                LoadingJobData loadingData = new LoadingJobData(string.Empty);
				loadingData.dialogType = DialogType.FadeInOrOut;
				loadingData.PutExtra("message", "请求验证码过于频繁，请稍候再试！");
				SceneManager.Instance.LoadingJob(loadingData);
                return;
            }
        }
        Action action = () =>
        {
            // Checks the phone again when the request is built, since the action reads phone.text
            // again at that point.
            if (!isValidatePhone())
            {
                return;
            }
            var dataURL = new List<string>();
            dataURL.Add(EkInitManager.Instance.BaseServerUrl);
            dataURL.Add("register");
            dataURL.Add("sendMessageCode");
            var datas = new Dictionary<string, string>();
            datas.Add("phone", phone.text);
            // 请求数据
            var headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            string check_URL = Http.CreateURL(dataURL);
            HttpData data = new HttpData(check_URL);
            data.headers = headers;
            data.datas = datas;
            data.popUp = false;
            data.finishedDelegate = (UnityWebRequest www) =>
            {
                if (www == null)
                {
                    return;
                }
                else if (www.isError)
                {
                    return;
                }
                Debug.Log(www.downloadHandler.text);
                var dic_result = JsonUtil.FromJson(www.downloadHandler.text);
                if (bool.Parse(dic_result["success"].ToString()))
                {
                    // The returned code is saved with the phone number so that isValidateCode can
                    // match it later without a server call.
                    if (!string.IsNullOrEmpty(dic_result["code"].ToString()))
                    {
                        EkInitManager.Instance.inseartData_ek_user_code(phone.text, dic_result["code"].ToString());

                        // Disabling the button blocks further requests until Timer counts time
                        // down to 0 and enables it again.
                        sendCodeBtn.enabled = false;
                        sendCodeBtnText.text = "60S";
                        time = 60;
                        StartCoroutine(Timer());
                    }

                }
                else
                {
                    LoadingJobData loadingData = new LoadingJobData(string.Empty);
                    loadingData.dialogType = DialogType.FadeInOrOut;
                    loadingData.PutExtra("message", "获取验证码失败，请重新获取验证码！");
                    SceneManager.Instance.LoadingJob(loadingData);
                }
            };

            HttpManager.Instance.Post(data);
        };
        action();
    }

    /// <summary>
    /// Clears the previous message first, so a passing check leaves logtext empty.
    /// </summary>
    bool isValidatePhone()
    {
        logtext.text = string.Empty;
        if (string.IsNullOrEmpty(phone.text))
        {
            logtext.text = "手机号码不能为空，请输入您的手机号码！";
            return false;
        }
        // Accepts 11 digits beginning with one of the listed three-digit groups, optionally
        // preceded by 0, 86 or 17951; for example 13812345678 matches as "138" plus eight digits,
        // while 12012345678 is rejected.
        System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"^(0|86|17951)?(13[0-9]|15[012356789]|17[678]|18[0-9]|14[57])[0-9]{8}$");
        if (!reg.IsMatch(phone.text))
        {
            logtext.text = "手机号格式不对，请重新输入！";
            return false;
        }
        return true;
    }
    /// <summary>
    /// Same pattern as isValidatePhone, but an empty number fails the match without setting a
    /// message.
    /// </summary>
    bool isValidatePhone2(){
        logtext.text = string.Empty;
        System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"^(0|86|17951)?(13[0-9]|15[012356789]|17[678]|18[0-9]|14[57])[0-9]{8}$");
        if (!reg.IsMatch(phone.text))
        {
            return false;
        }
        return true;
    }
    bool isValidatePassword()
    {
        logtext.text = string.Empty;
        if (string.IsNullOrEmpty(password.text) || string.IsNullOrEmpty(password2.text))
        {
            logtext.text = "密码不能为空，请输入您的密码！";
            return false;
        }
        // Rejects 5 characters or fewer, so "abc12" fails and "abc123" passes; both fields are
        // checked, so a short confirmation also fails.
        if (password.text.Length <= 5 || password2.text.Length <= 5)
        {
            logtext.text = "密码不能少于6位，请重新输入您的密码！";
            return false;
        }
        if (password.text.CompareTo(password2.text) != 0)
        {
            logtext.text = "两次密码不一致，请重新输入您的密码！";
            return false;
        }
        return true;
    }
    /// <summary>
    /// Checks run in order: empty input, no code ever recorded for this phone, code not among the
    /// stored codes, then an expired code.
    /// </summary>
    bool isValidateCode()
    {
        logtext.text = string.Empty;
        if (string.IsNullOrEmpty(code.text))
        {
            logtext.text = "验证码不能为空，请输入您的验证码！";
            return false;
        }
        if (EkInitManager.Instance.codeCount(phone.text) == 0)//如果没有生成过code
        {
            logtext.text = "还没有获取验证码？请点击获取验证码！";
            return false;
        }
        // The expiry check applies only to a code that matched; an unmatched code gets the
        // "incorrect" message instead.
        if (EkInitManager.Instance.containCode(phone.text, code.text))
        {
            if (EkInitManager.Instance.codeOvertime(code.text))//如果验证码过期
			{
				logtext.text = "验证码已失效，请重新获取验证码！";
                return false;
			}
        }
        else
        {
			logtext.text = "验证码不正确，请重新输入！";
            return false;
        }

        return true;
    }
    /// <summary>
    /// Each pass waits one second and then decrements, so starting from 60 the label reads "59S"
    /// after one second and the button is enabled again with a resend label after 60 seconds.
    /// </summary>
    public IEnumerator Timer()
    {
        while (time > 0)
        {
            yield return new WaitForSeconds(1);
            time--;
            if (time == 0)
            {
                sendCodeBtn.enabled = true;
                sendCodeBtnText.text = "重新发送";
            }
            else
            {
                sendCodeBtnText.text = time + "S";
            }
        }
    }
    /// <summary>
    /// initSet runs before isPrevLogin is set and before the slide-in starts, so the panel always
    /// opens with cleared fields.
    /// </summary>
    public void showForgetBox(bool isprev = false)
    {
        initSet();
        isPrevLogin = isprev;
        Debug.Log("showLoginBox");
        StartCoroutine(MoveIn(forgetBox));
    }
    public void hiddenForgetBox()
    {
        // EkLogin.resetSet runs only when the panel was opened without isprev.
        if (!isPrevLogin)
        {
            EkLogin ekLogin = FindObjectOfType<EkLogin>();
            ekLogin.resetSet();
        }
        StartCoroutine(MoveOut(forgetBox));
    }
    /// <summary>
    /// Waits the given delay, which is 0 from showForgetBox, then resets the GEAnim before playing
    /// the slide-in on the box and its children.
    /// </summary>
    IEnumerator MoveIn(GameObject box, float time = 0)
    {
        yield return new WaitForSeconds(time);
        GEAnim anim = box.GetComponent<GEAnim>();
        anim.Reset();
        anim.MoveIn(eGUIMove.SelfAndChildren);
    }
    IEnumerator MoveOut(GameObject box)
    {
        // Yields one frame before playing the slide-out.
        yield return null;
        GEAnim anim = box.GetComponent<GEAnim>();
        anim.MoveOut(eGUIMove.SelfAndChildren);
    }
    /// <summary>
    /// Saves the phone number when editing ends, so initSet can prefill it next time.
    /// </summary>
    void phoneOnEndEdit(string str)
    {
        EkInitManager.Instance.LoginPhone = phone.text;
    }
    void phoneOnValueChanged(string str)
    {
    }
    /// <summary>
    /// Clears a shown validation message as soon as the user edits the field; the password fields
    /// below do the same.
    /// </summary>
    void codeOnValueChanged(string str)
    {
        if (!string.IsNullOrEmpty(logtext.text))
        {
            logtext.text = string.Empty;
        }
    }
    void passwordOnValueChanged(string str)
    {
        if (!string.IsNullOrEmpty(logtext.text))
        {
            logtext.text = string.Empty;
        }
    }
    void password2OnValueChanged(string str)
    {
        if (!string.IsNullOrEmpty(logtext.text))
        {
            logtext.text = string.Empty;
        }
    }
}
