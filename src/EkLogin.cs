/*
 * Drives a login panel. It checks the phone-or-email and password fields and posts them over HTTP.
 * On success it rewrites the local user, activity, purchase, lesson, skill, product and assignment
 * tables from the response, then slides the panel off screen. A separate request asks for a user
 * id whenever the stored userid is "0", and it retries every three seconds until a non-zero id is
 * stored. The userid and randomid kept in ElroLin.Register are the shared state: both requests
 * write them, and the local table queries filter on userid or randomid. resetSet runs on Awake and
 * before every showing, because it clears the fields and puts back the default completion
 * delegate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using ElroLin;

/// <summary>
/// Needs phone, password, logtext and loginBox assigned in the Inspector. loginBox must carry a
/// GEAnim component for the slide animations, and an EkRegister must exist in the scene for the
/// default completion and for both hide methods.
/// </summary>
public class EkLogin : MonoBehaviour
{

    // Phone InputField
    [SerializeField]
    private InputField phone;
    /// <summary>
    /// Write-only. It lets other code prefill the phone field, but the next resetSet overwrites it
    /// with an empty string or with EkInitManager.LoginPhone.
    /// </summary>
    public string Phone { set { phone.text = value; } }

    // Password InputField
    [SerializeField]
    private InputField password;

    // Login text
    [SerializeField]
    private Text logtext;

    // Login Box
    [SerializeField]
    private GameObject loginBox;

    // Login Delegate
    public delegate void LoginDelegate();
    /// <summary>
    /// Write-only hook run after a successful login, once the panel has slid out. resetSet replaces
    /// it with its default on every Awake and showLoginBox, so a value assigned before showLoginBox
    /// is lost.
    /// </summary>
    public LoginDelegate LoginDone { set { mLoginDone = value; } }
    /// <summary>
    /// May be null; the bottom-edge MoveOut checks it before invoking.
    /// </summary>
    private LoginDelegate mLoginDone;

    private void OnEnable()
    {
        // Listeners are added on each enable, and the value-changed ones are cleared in OnDisable
        // so they do not pile up across enable cycles.
        phone.onValueChanged.AddListener(phoneOnValueChanged);
        password.onValueChanged.AddListener(passwordOnValueChanged);
		// Saves the typed phone as soon as editing ends, so resetSet can restore it even if the
		// login is never submitted.
		phone.onEndEdit.AddListener(phoneOnEndEdit);
    }

    private void OnDisable()
    {
        // RemoveAllListeners drops only listeners added from code, not persistent ones set up in
        // the Inspector.
        phone.onValueChanged.RemoveAllListeners();
        password.onValueChanged.RemoveAllListeners();
    }

    private void Awake()
    {
        // Awake runs before OnEnable, so the fields and the default delegate are ready before any
        // listener can fire.
        resetSet();
    }

    /// <summary>
    /// Public so other panels can clear this form. It runs from Awake and from showLoginBox.
    /// </summary>
    public void resetSet()
    {
        logtext.text = string.Empty;
        phone.text = string.Empty;
        password.text = string.Empty;
        // NamePhonePad lets a touch keyboard offer both digits and letters, since the field
        // accepts either a phone number or an email.
        phone.keyboardType = TouchScreenKeyboardType.NamePhonePad;
        // Default completion: it finds the scene's EkRegister and runs its RegisterDone, which
        // EkLoginAndRegisterController.OnSet sets to close the scene and call the caller's
        // finishedDelegate. FindObjectOfType returns null when no EkRegister is active, so one
        // must exist when this runs.
        mLoginDone = () =>
        {
            EkRegister register = GameObject.FindObjectOfType<EkRegister>();
            if (register.RegisterDone != null) { register.RegisterDone(); }
        };
        // Restores the last phone typed or submitted, so reopening the panel keeps the phone while
        // the password always starts empty.
        if (!string.IsNullOrEmpty(EkInitManager.Instance.LoginPhone)) { phone.text = EkInitManager.Instance.LoginPhone; }
    }

    private string createRandomString(int length)
    {
        // Guid.ToString() gives 36 characters (32 hex digits and 4 hyphens), so length must be 0
        // to 36 or Substring throws. With length 8 the first 8 hex digits are taken, and the
        // result is "10" plus those, 10 characters in all.
        string uuidString = System.Guid.NewGuid().ToString().Substring(0, length);
        string randomId = "10" + uuidString;
        return randomId;
    }

    // ID为空获取新ID
    public void checkUserId()
    {
        // The request is wrapped in an action that runs only while the stored userid is "0", so
        // calling checkUserId does nothing once an id is stored.
        Action CheckUserIdAction = () =>
        {
            // 判断是否连接网络
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                string regclientdate;
                // DateTime.Now in ticks (100 ns units since year 1), sent as text. The clientdate
                // values read back below are turned into dates the same way, with new
                // DateTime(long).
                regclientdate = DateTime.Now.Ticks.ToString();
                // Establish url
                List<string> urls = new List<string>();
                // Path parts are the base server URL, then register and checkuser; the login
                // request uses register and login instead.
                urls.Add(EkInitManager.Instance.BaseServerUrl);
                urls.Add("register");
                urls.Add("checkuser");
                // Establish data
                Dictionary<string, string> datas = new Dictionary<string, string>();
                // Only the client timestamp is posted; no phone or password goes with this
                // request.
                datas.Add("regclientdate", regclientdate);
                // Establish head
                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers.Add("Content-Type", "application/json");
                // Http url
                string httpUrl = ElroLin.Http.CreateURL(urls);
                ElroLin.HttpData httpData = new ElroLin.HttpData(httpUrl);
                httpData.headers = headers;
                httpData.datas = datas;
                httpData.popUp = false;
                // The delegate handles null and error responses itself, showing a fade message for
                // each.
                httpData.finishedDelegate = (UnityWebRequest www) =>
                {
                    // A null request counts as a failed connection. Neither this branch nor the
                    // isError branch schedules the three-second retry, which happens only after a
                    // response body is parsed.
                    if (www == null)
                    {
                        LoadingJobData jobData = new LoadingJobData(string.Empty);
                        jobData.dialogType = DialogType.FadeInOrOut;
                        jobData.PutExtra("message", "连接用户服务器失败！");
                        ElroLin.SceneManager.Instance.LoadingJob(jobData);
                    }
                    else
                    {
                        // isError is true for transport failures such as timeouts or unreachable
                        // hosts, not for HTTP error status codes, so an error page's body still
                        // reaches the JSON parse below.
                        if (www.isError)
                        {
                            LoadingJobData jobData = new LoadingJobData(string.Empty);
                            jobData.dialogType = DialogType.FadeInOrOut;
                            jobData.PutExtra("message", "连接用户服务器超时！");
                            ElroLin.SceneManager.Instance.LoadingJob(jobData);
                        }
                        else
                        {
                            Debug.Log(www.downloadHandler.text);
                            IDictionary dict = ElroLin.JsonUtil.FromJson(www.downloadHandler.text);
                            // bool.Parse throws when success is not boolean text, and ToString
                            // throws when it is missing. Either way the handler ends before the
                            // retry check.
                            if (bool.Parse(dict["success"].ToString()))
                            {
                                // get current userid
                                if (int.Parse(dict["userid"].ToString()) != 0)
                                {
                                    // Reached only when the returned userid is non-zero. Here
                                    // randomid comes from the datavalue field, whereas the login
                                    // response supplies it under randomid.
                                    ElroLin.Register.SetString("randomid", dict["datavalue"].ToString());
                                    ElroLin.Register.SetString("userid", dict["userid"].ToString());
                                }
                                if (dict["udata"] != null)
                                {
                                    // Query local record
                                    string conditions = "WHERE userid = " + ElroLin.Register.GetString("userid", "0");
                                    // Conditions are raw SQL fragments; with a stored userid of
                                    // 123 this becomes WHERE userid = 123.
                                    EvroRo.ek_user_activity[] user_activities = EkInitManager.Instance.selectData_ek_user_activity(conditions);
                                    // Compile userId previous
                                    if (user_activities == null)
                                    {
                                        // Instert user activity
                                        IDictionary userData = dict["udata"] as IDictionary;
                                        // With no local activity row for this user, the server's
                                        // udata object is inserted as is, with Systemid copied
                                        // from Id.
                                        EvroRo.ek_user_activity userActivity = ElroLin.JsonUtil.FromJson<EvroRo.ek_user_activity>(userData);
                                        userActivity.Systemid = userActivity.Id;
                                        EkInitManager.Instance.inseartData_ek_user_activity(userActivity);
                                    }
                                    else
                                    {
                                        // Locate the latest userId on this equipmengt
                                        EvroRo.ek_user_activity user_activity = user_activities[0];
                                        IDictionary userData = dict["udata"] as IDictionary;
                                        // Only the first returned row is compared, and its
                                        // Clientdate must be a ticks string or long.Parse throws.
                                        DateTime dtLocalDate = new DateTime(long.Parse(user_activity.Clientdate));
                                        DateTime dtNetDate = new DateTime(long.Parse(userData["clientdate"].ToString()));
                                        TimeSpan spend1 = DateTime.Now - dtLocalDate;
                                        TimeSpan spend2 = DateTime.Now - dtNetDate;
                                        // Compares ages in whole days. A local row 5 days old
                                        // against a server row 2 days old gives 5 >= 2, so the
                                        // server row replaces it, and equal ages such as 0 and 0
                                        // also replace it. The local row is kept only when it is
                                        // at least one whole day newer.
                                        if (spend1.Days >= spend2.Days)
                                        {
                                            // Net one new more.Delete local data and insert new one
                                            EkInitManager.Instance.deleteData_ek_user_activity(user_activity);
                                            // Instert user activity
                                            EvroRo.ek_user_activity userActivity = ElroLin.JsonUtil.FromJson<EvroRo.ek_user_activity>(userData);
                                            userActivity.Systemid = userActivity.Id;
                                            EkInitManager.Instance.inseartData_ek_user_activity(userActivity);
                                        }
                                    }
                                    // Runs after any udata reconciliation, whether or not the
                                    // local row was replaced.
                                    EkInitManager.Instance.initCloudDB();
                                }
                            }
                            // 若userid依然为0，则稍后重试直到获得userid
                            if (ElroLin.Register.GetString("userid", "0") == "0")
                            {
                                // Invoke finds the method by its name string on this
                                // MonoBehaviour, so renaming checkUserId stops the retry. It
                                // repeats every 3 s while the parsed responses leave userid at
                                // "0".
                                Invoke("checkUserId", 3f);
                            }
                        }
                    }
                };
                ElroLin.HttpManager.Instance.Post(httpData);
            }
        };
        // 若userid为0(ID不存在)
        if (ElroLin.Register.GetString("userid", "0") == "0")
        {
            // With no network reachable, nothing is sent and no retry is scheduled.
            CheckUserIdAction();
        }
    }

    /// <summary>
    /// Validates the inputs, then opens a wait dialog whose finishedDelegate sends the login
    /// request, so the HTTP call starts only when that loading job completes. The response handler
    /// closes the dialog first. It then either syncs the local tables and slides the panel out, or
    /// shows an error message.
    /// </summary>
    public void SubmitLogin()
    {
        // 验证手机号或者邮件
        if (!isValidatePhoneAndEmail()) { return; }
        // 验证密码
        if (!isValidatePassword()) { return; }
        // 判断ID是否被创建
        if (ElroLin.Register.GetString("userid", "0") == "0")
        {
            // checkUserId is asynchronous, so the login request below can still carry userid "0"
            // if the check has not answered yet.
            checkUserId();
        }
        // Stored before the request, so the phone is kept even when the login fails.
        EkInitManager.Instance.LoginPhone = phone.text;
        Action Login = () =>
        {
            /* --------------------------------------- Loading Job --------------------------------------- */
            LoadingJobData jobData = new LoadingJobData(string.Empty);
            jobData.PutExtra("message", "请稍等...");
            // The request is built when the loading job completes, so phone.text and password.text
            // are read at that moment rather than at submit time.
            jobData.finishedDelegate = (List<object> datas, LoadingJobController Controller) =>
            {
                string logclientdate;
                logclientdate = DateTime.Now.Ticks.ToString();
                // Establish url
                List<string> urls = new List<string>();
                urls.Add(EkInitManager.Instance.BaseServerUrl);
                urls.Add("register");
                urls.Add("login");
                // Establish data
                Dictionary<string, string> datas2 = new Dictionary<string, string>();
                // Sent as "0" when no id has been assigned yet.
                datas2.Add("userid", ElroLin.Register.GetString("userid", "0"));
                datas2.Add("phone", phone.text);
                datas2.Add("password", password.text);
                datas2.Add("regclientdate", logclientdate);
                // Establish head
                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers.Add("Content-Type", "application/json");
                // Http url
                string httpUrl = ElroLin.Http.CreateURL(urls);
                ElroLin.HttpData httpData = new ElroLin.HttpData(httpUrl);
                httpData.headers = headers;
                httpData.datas = datas2;
                httpData.popUp = false;
                httpData.finishedDelegate = (UnityWebRequest www) =>
                {
                    // The wait dialog is closed before any message or panel change, whatever the
                    // outcome.
                    ElroLin.SceneManager.Instance.Close();
                    if (www == null)
                    {
                        LoadingJobData jobData2 = new LoadingJobData(string.Empty);
                        jobData2.dialogType = DialogType.FadeInOrOut;
                        jobData2.PutExtra("message", "连接服务器超时！");
                        ElroLin.SceneManager.Instance.LoadingJob(jobData2);
                    }
                    else
                    {
                        // As in checkUserId, HTTP error statuses are not caught here and go on to
                        // the JSON parse.
                        if (www.isError)
                        {
                            LoadingJobData jobData2 = new LoadingJobData(string.Empty);
                            jobData2.dialogType = DialogType.FadeInOrOut;
                            jobData2.PutExtra("message", "连接服务器失败！");
                            ElroLin.SceneManager.Instance.LoadingJob(jobData2);
                        }
                        else
                        {
                            Debug.Log(www.downloadHandler.text);
                            IDictionary dict = ElroLin.JsonUtil.FromJson(www.downloadHandler.text);
                            // A missing or non-boolean success value throws here, leaving the
                            // login panel open with the wait dialog already closed.
                            if (bool.Parse(dict["success"].ToString()))
                            {
                                if (!string.IsNullOrEmpty(dict["userid"].ToString()))
                                {
                                    // The server's userid and randomid replace the stored ones, so
                                    // every WHERE clause below filters on the logged-in account
                                    // rather than the device's earlier id.
                                    ElroLin.Register.SetString("userid", dict["userid"].ToString());
                                    ElroLin.Register.SetString("randomid", dict["randomid"].ToString());
                                }

                                /* --------------------------------------- Sysn Data --------------------------------------- */
                                if (dict["data"] != null)
                                {
                                    // Query local record
                                    string conditions = "WHERE userid = " + ElroLin.Register.GetString("userid", "0");
                                    // Same activity reconciliation as in checkUserId, but it reads
                                    // the data key instead of udata.
                                    EvroRo.ek_user_activity[] user_activities = EkInitManager.Instance.selectData_ek_user_activity(conditions);
                                    // First uninstall Laucher
                                    if (user_activities == null)
                                    {
                                        // Instert user activity
                                        IDictionary userData = dict["data"] as IDictionary;
                                        EvroRo.ek_user_activity userActivity = ElroLin.JsonUtil.FromJson<EvroRo.ek_user_activity>(userData);
                                        userActivity.Systemid = userActivity.Id;
                                        EkInitManager.Instance.inseartData_ek_user_activity(userActivity);
                                    }
                                    else
                                    {
                                        // Locate the latest userId on this equipmengt
                                        EvroRo.ek_user_activity user_activity = user_activities[0];
                                        IDictionary userData = dict["data"] as IDictionary;
                                        DateTime dtLocalDate = new DateTime(long.Parse(user_activity.Clientdate));
                                        DateTime dtNetDate = new DateTime(long.Parse(userData["clientdate"].ToString()));
                                        TimeSpan spend1 = DateTime.Now - dtLocalDate;
                                        TimeSpan spend2 = DateTime.Now - dtNetDate;
                                        // Same whole-day rule: the server row wins unless the
                                        // local row is at least one day newer.
                                        if (spend1.Days >= spend2.Days)
                                        {
                                            // Net one new more.Delete local data and insert new one
                                            EkInitManager.Instance.deleteData_ek_user_activity(user_activity);
                                            // Instert user activity
                                            EvroRo.ek_user_activity userActivity = ElroLin.JsonUtil.FromJson<EvroRo.ek_user_activity>(userData);
                                            userActivity.Systemid = userActivity.Id;
                                            EkInitManager.Instance.inseartData_ek_user_activity(userActivity);
                                        }
                                    }
                                }

                                // User
                                if (dict["udata"] != null)
                                {
                                    // The user row is matched by randomid, not userid. Only the
                                    // first match is deleted, and the server's udata is always
                                    // inserted.
                                    string conditions3 = "WHERE randomid = " + ElroLin.Register.GetString("randomid", "0");
                                    EvroRo.ek_users[] users = EkInitManager.Instance.selectData_ek_users(conditions3);
                                    if (users != null)
                                    {
                                        EvroRo.ek_users user = users[0];
                                        // Delect Local
                                        EkInitManager.Instance.deleteData_ek_users(user);
                                    }
                                    // Instert user
                                    IDictionary userData = dict["udata"] as IDictionary;
                                    EvroRo.ek_users userItem = ElroLin.JsonUtil.FromJson<EvroRo.ek_users>(userData);
                                    EkInitManager.Instance.inseartData_ek_users(userItem);
                                    EkInitManager.Instance.User = null;
                                    // The stored phone comes from the server's user record, not
                                    // from the text field.
                                    ElroLin.Register.SetString("phone", userItem.Phone);
                                }

                                // purchase
                                if (dict["purchasedata"] != null)
                                {
                                    // Purchases, lessons, lesson skills and products are replaced
                                    // wholesale. Every local row for the user is deleted, then
                                    // each element of the server list is inserted, so an empty
                                    // list leaves no local rows.
                                    string conditions4 = "WHERE userid = " + ElroLin.Register.GetString("userid", "0");
                                    EvroRo.ek_user_purchase[] purchases = EkInitManager.Instance.selectData_ek_user_purchase(conditions4);
                                    if (purchases != null)
                                    {
                                        for (int i = 0; i < purchases.Length; i++)
                                        {
                                            EvroRo.ek_user_purchase purchase = purchases[i];
                                            // Delect Local
                                            EkInitManager.Instance.deleteData_ek_user_purchase(purchase);
                                        }
                                    }
                                    // Instert purchase
                                    if (dict["purchasedata"] != null)
                                    {
                                        // as IList yields null when the value is not a JSON array,
                                        // and the Count below would then throw.
                                        IList purchasedatafs = dict["purchasedata"] as IList;
                                        for (int iep = 0; iep < purchasedatafs.Count; iep++)
                                        {
                                            IDictionary purchasedataf = purchasedatafs[iep] as IDictionary;
                                            EvroRo.ek_user_purchase purchaseItem = ElroLin.JsonUtil.FromJson<EvroRo.ek_user_purchase>(purchasedataf);
                                            // Systemid is copied from the server Id, as for
                                            // activity rows.
                                            purchaseItem.Systemid = purchaseItem.Id;
                                            EkInitManager.Instance.inseartData_ek_user_purchase(purchaseItem);
                                        }
                                    }
                                }

                                // lesson
                                if (dict["lessondata"] != null)
                                {
                                    // Lessons follow the same delete-all-then-insert pattern,
                                    // keyed on the newly stored userid.
                                    string conditions51 = "WHERE userid = " + ElroLin.Register.GetString("userid", "0");
                                    EvroRo.ek_user_lesson[] lessons = EkInitManager.Instance.selectData_ek_user_lesson(conditions51);
                                    if (lessons != null)
                                    {
                                        for (int i = 0; i < lessons.Length; i++)
                                        {
                                            EvroRo.ek_user_lesson lesson = lessons[i];
                                            // Delect Local
                                            EkInitManager.Instance.deleteData_ek_user_lesson(lesson);
                                        }
                                    }
                                    // Instert lesson
                                    if (dict["lessondata"] != null)
                                    {
                                        IList lessondatafs = dict["lessondata"] as IList;
                                        for (int iep = 0; iep < lessondatafs.Count; iep++)
                                        {
                                            IDictionary lessondataf = lessondatafs[iep] as IDictionary;
                                            EvroRo.ek_user_lesson lessonItem = ElroLin.JsonUtil.FromJson<EvroRo.ek_user_lesson>(lessondataf);
                                            lessonItem.Systemid = lessonItem.Id;
                                            EkInitManager.Instance.inseartData_ek_user_lesson(lessonItem);
                                        }
                                    }
                                }

                                // lesson skill
                                if (dict["lessonskilldata"] != null)
                                {
                                    // Lesson skills follow the same pattern, and each item also
                                    // gets Systemid = Id.
                                    string conditions52 = "WHERE userid = " + ElroLin.Register.GetString("userid", "0");
                                    EvroRo.ek_user_lesson_skill[] lessonskills = EkInitManager.Instance.selectData_ek_user_lesson_skill(conditions52);
                                    if (lessonskills != null)
                                    {
                                        for (int i = 0; i < lessonskills.Length; i++)
                                        {
                                            EvroRo.ek_user_lesson_skill lessonskill = lessonskills[i];
                                            // Delect Local
                                            EkInitManager.Instance.deleteData_ek_user_lesson_skill(lessonskill);
                                        }
                                    }
                                    // Instert lesson
                                    if (dict["lessonskilldata"] != null)
                                    {
                                        IList lessonskilldatafs = dict["lessonskilldata"] as IList;
                                        for (int iep = 0; iep < lessonskilldatafs.Count; iep++)
                                        {
                                            IDictionary lessonskilldataf = lessonskilldatafs[iep] as IDictionary;
                                            EvroRo.ek_user_lesson_skill lessonItem = ElroLin.JsonUtil.FromJson<EvroRo.ek_user_lesson_skill>(lessonskilldataf);
                                            lessonItem.Systemid = lessonItem.Id;
                                            EkInitManager.Instance.inseartData_ek_user_lesson_skill(lessonItem);
                                        }
                                    }
                                }

                                // product
                                if (dict["productdata"] != null)
                                {
                                    // Products follow the same pattern, with the differences noted
                                    // at the insert.
                                    string conditions53 = "WHERE userid = " + ElroLin.Register.GetString("userid", "0");
                                    EvroRo.ek_user_product[] products = EkInitManager.Instance.selectData_ek_user_product(conditions53);
                                    if (products != null)
                                    {
                                        for (int i = 0; i < products.Length; i++)
                                        {
                                            EvroRo.ek_user_product product = products[i];
                                            // Delect Local
                                            EkInitManager.Instance.deleteData_ek_user_product(product);
                                        }
                                    }
                                    // Instert product
                                    if (dict["productdata"] != null)
                                    {
                                        IList productdatafs = dict["productdata"] as IList;
                                        for (int iep = 0; iep < productdatafs.Count; iep++)
                                        {
                                            IDictionary productdataf = productdatafs[iep] as IDictionary;
                                            EvroRo.ek_user_product productItem = ElroLin.JsonUtil.FromJson<EvroRo.ek_user_product>(productdataf);
                                            // Product rows are inserted without copying Id into
                                            // Systemid.
                                            EkInitManager.Instance.inseartData_ek_user_product(productItem);
                                        }
                                    }
                                }


                                // Assignment
                                if (dict["assignmentdata"] != null)
                                {
                                    // Only assignments with missiontype 2 are deleted, so local
                                    // rows of other mission types remain alongside the inserted
                                    // server elements.
                                    string conditions6 = "WHERE userid = " + ElroLin.Register.GetString("userid", "0") + " And missiontype = 2";
                                    EvroRo.ek_user_assignment[] assignments = EkInitManager.Instance.selectData_ek_user_assignment(conditions6);
                                    if (assignments != null)
                                    {
                                        for (int i = 0; i < assignments.Length; i++)
                                        {
                                            EvroRo.ek_user_assignment assignment = assignments[i];
                                            // Delect Local
                                            EkInitManager.Instance.deleteData_ek_user_assignment(assignment);
                                        }
                                    }
                                    // Instert Assignment
                                    if (dict["assignmentdata"] != null)
                                    {
                                        IList assignmentdatafs = dict["assignmentdata"] as IList;
                                        for (int iep = 0; iep < assignmentdatafs.Count; iep++)
                                        {
                                            IDictionary assignmentdataf = assignmentdatafs[iep] as IDictionary;
                                            EvroRo.ek_user_assignment assignmentItem = ElroLin.JsonUtil.FromJson<EvroRo.ek_user_assignment>(assignmentdataf);
                                            // Assignment rows are also inserted without copying Id
                                            // into Systemid.
                                            EkInitManager.Instance.inseartData_ek_user_assignment(assignmentItem);
                                        }
                                    }
                                }

                                // Saved only after a successful response.
                                ElroLin.Register.SetString("userpassword", password.text);
                                if (dict["name"] != null)
                                {
                                    // Name and job are overwritten only when the response carries
                                    // them; otherwise the earlier stored values stay.
                                    ElroLin.Register.SetString("username", dict["name"].ToString());
                                }
                                if (dict["job"] != null)
                                {
                                    ElroLin.Register.SetString("userjob", dict["job"].ToString());
                                }
                                // 重置User
                                EkInitManager.Instance.resetUser();
                                // resetUser and resetCloudDB run only after every table above has
                                // been rewritten. After the flag is set, the panel slides out and
                                // mLoginDone runs 0.3 s later.
                                EkInitManager.Instance.resetCloudDB();
                                EkInitManager.Instance.isLoginOrRegister = true;

                                // 关闭LoginBox
                                hiddenLoginBox(mLoginDone);

                            }
                            else
                            {
                                // Error "400" is treated as an unregistered account: a Yes dialog
                                // names the entered phone or email. Any other error shows a
                                // wrong-credentials fade message and leaves the panel open.
                                if (dict["error"].ToString().CompareTo("400") == 0)
                                {
                                    string message = phone.text + " 尚未注册，去注册！";
                                    LoadingJobData jobData2 = new LoadingJobData(string.Empty);
                                    jobData2.dialogType = DialogType.Yes;
                                    jobData2.PutExtra("message", message);
                                    ElroLin.SceneManager.Instance.LoadingJob(jobData2, null, (ElroLin.SSceneController controller) =>
                                    {
                                        // Overload resolution prefers hiddenLoginBox() over the
                                        // version with an optional parameter. So this resets the
                                        // register form and slides the login panel out without
                                        // running mLoginDone.
                                        hiddenLoginBox();
                                    });
                                }
                                else
                                {
                                    LoadingJobData jobData2 = new LoadingJobData(string.Empty);
                                    jobData2.dialogType = DialogType.FadeInOrOut;
                                    jobData2.PutExtra("message", "登录失败，手机号、邮箱或者密码不正确！");
                                    ElroLin.SceneManager.Instance.LoadingJob(jobData2);
                                }
                            }
                        }
                    }
                };
                ElroLin.HttpManager.Instance.Post(httpData);
            };
            // Opening the job shows the wait message; its finishedDelegate above sends the actual
            // request.
            ElroLin.SceneManager.Instance.LoadingJob(jobData);
        };
        // Invoked at once; the action wrapper adds no delay.
        Login.Invoke();
    }

    // 验证手机号和邮箱
    private bool isValidatePhoneAndEmail()
    {
        // Clears any earlier message, so only the result of this check is shown.
        logtext.text = string.Empty;
        if (string.IsNullOrEmpty(phone.text))
        {
            logtext.text = "手机号或邮箱不能为空，请输入您的手机号或邮箱！";
            return false;
        }
        // Phone pattern: an optional prefix 0, 86 or 17951, a three-digit block from the listed
        // 13x, 14x, 15x, 17x and 18x sets, then exactly 8 digits. An 11-digit number starting 138
        // passes, one starting 16 fails.
        System.Text.RegularExpressions.Regex regPhone = new System.Text.RegularExpressions.Regex(@"^(0|86|17951)?(13[0-9]|15[012356789]|17[678]|18[0-9]|14[57])[0-9]{8}$");
        System.Text.RegularExpressions.Regex regEmail = new System.Text.RegularExpressions.Regex(@"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");
        if (!regPhone.IsMatch(phone.text) && !regEmail.IsMatch(phone.text))
        {
            logtext.text = "手机号或邮箱格式不对，请重新输入！";
            return false;
        }
        return true;
    }

    // 验证手机格式
    private bool isValidatePhone2()
    {
        // The phone pattern alone, with nothing written to logtext.
        System.Text.RegularExpressions.Regex regPhone = new System.Text.RegularExpressions.Regex(@"^(0|86|17951)?(13[0-9]|15[012356789]|17[678]|18[0-9]|14[57])[0-9]{8}$");
        if (!regPhone.IsMatch(phone.text))
        { return false; }
        return true;
    }

    // 验证密码
    private bool isValidatePassword()
    {
        logtext.text = string.Empty;
        // Only emptiness is checked; any non-empty password is accepted.
        if (string.IsNullOrEmpty(password.text))
        {
            logtext.text = "密码不能为空，请输入密码！";
            return false;
        }
        return true;
    }

    public void showLoginBox()
    {
        Debug.Log("showLoginBox");
        // resetSet runs before the slide-in, so each opening clears the fields and puts mLoginDone
        // back to its default.
        resetSet();
        StartCoroutine(MoveIn(loginBox, 0f));
    }

    /// <summary>
    /// Used when the login is abandoned. It resets the register form instead of hiding it and plays
    /// the one-second slide-out with no callback.
    /// </summary>
    public void hiddenLoginBox()
    {
        EkRegister register = GameObject.FindObjectOfType<EkRegister>();
        register.resetSet();
        StartCoroutine(MoveOut(loginBox));
    }

    public void hiddenLoginBox(LoginDelegate done = null)
    {
        EkRegister register = GameObject.FindObjectOfType<EkRegister>();
        // Used after success. It hides the register box, sends the login panel toward the bottom
        // edge and runs done after the delay.
        register.hiddenRegisterBox();
        StartCoroutine(MoveOut(loginBox, done));
    }

    IEnumerator MoveOut(GameObject box)
    {
        // Waits one frame before starting the animation.
        yield return null;
        GEAnim anim = box.GetComponent<GEAnim>();
        anim.MoveOut(eGUIMove.SelfAndChildren);
        yield return new WaitForSeconds(1.0f);
    }

    IEnumerator MoveOut(GameObject box, LoginDelegate done = null)
    {
        yield return null;
        GEAnim anim = box.GetComponent<GEAnim>();
        // The exit target is set before Reset and MoveOut, so this slide heads for the bottom
        // screen edge.
        anim.m_MoveOut.MoveTo = ePosMoveOut.To_BottomScreenEdge;
        anim.Reset();
        anim.MoveOut(eGUIMove.SelfAndChildren);
        yield return new WaitForSeconds(0.3f);
        // done runs after a fixed 0.3 s, not when the animation reports that it has finished.
        if (done != null) { done(); }
    }

    IEnumerator MoveIn(GameObject box, float time)
    {
        // Called with 0 from showLoginBox; a larger value delays the slide-in.
        yield return new WaitForSeconds(time);
        GEAnim anim = box.GetComponent<GEAnim>();
        anim.Reset();
        anim.MoveIn(eGUIMove.SelfAndChildren);
    }

	void phoneOnEndEdit(string str) {
		EkInitManager.Instance.LoginPhone = phone.text;
	}

    void phoneOnValueChanged(string str)
    {
    }

    void passwordOnValueChanged(string str)
    {
        // Typing in the password clears any validation message; the check skips the write when it
        // is already empty.
        if (!string.IsNullOrEmpty(logtext.text)) { logtext.text = string.Empty; }
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
