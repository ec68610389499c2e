using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ElroLin;
using EvroRo;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// The app's shared state: the local databases and their rows, the logged-in user, and the server's
/// addresses. Created on first use and kept across scenes.
/// </summary>
public class EkInitManager : MonoBehaviour
{
    private static EkInitManager instance;

    /// <summary>
    /// The system database (lessons, store, messages and the other rows the app ships with).
    /// </summary>
    public Query SystemQuery;
    /// <summary>
    /// The book category tree.
    /// </summary>
    public Query BookQuery;
    /// <summary>
    /// The user's own rows (ek_users and ek_user_*), the file the cloud backup copies.
    /// </summary>
    public Query UserQuery;

    /// <summary>
    /// Set once the user has logged in or registered on this run.
    /// </summary>
    public bool isLoginOrRegister;

    private ek_users user;
    private ek_user_activity userActivity;
    private ek_cloud_log userCloudLog;

    public static EkInitManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("EkInitManager").AddComponent<EkInitManager>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    void Awake()
    {
        SystemQuery = new Query("systemdb.sqlite", string.Empty);
        BookQuery = new Query("bookcategory.sqlite", string.Empty);
        UserQuery = new Query("clouddb.sqlite", string.Empty);
    }

    void OnDestroy()
    {
        SystemQuery.CloseDB();
        BookQuery.CloseDB();
        UserQuery.CloseDB();
    }

    #region server
    /// <summary>
    /// The server, from the setting EK_SERVER_URL.
    /// </summary>
    public string BaseServerUrl
    {
        get
        {
            string url = Environment.GetEnvironmentVariable("EK_SERVER_URL");
            return string.IsNullOrEmpty(url) ? "http://127.0.0.1:5080" : url.TrimEnd('/');
        }
    }

    public string BaseServerDataUrl { get { return BaseServerUrl + "/data"; } }
    public string BaseDataUrl { get { return BaseServerDataUrl; } }
    public string BaseServerDownloadCloudUrl { get { return BaseServerDataUrl + "/cloud"; } }
    public string BaseServerFaceUploadUrl { get { return BaseServerUrl + "/upload/faces"; } }
    public string BaseServerAskUploadUrl { get { return BaseServerUrl + "/upload/ask"; } }
    public string BaseServerFeedbackUploadUrl { get { return BaseServerUrl + "/upload/feedback"; } }
    public string BaseServerUploadCloudUrl { get { return BaseServerUrl + "/upload/cloud"; } }
    #endregion

    #region user
    /// <summary>
    /// The ek_users row of the stored randomid; set it to null to read it again.
    /// </summary>
    public ek_users User
    {
        get
        {
            if (user == null)
            {
                ek_users[] rows = UserQuery.SELECT<ek_users>("randomid", Register.GetString("randomid", "0"));
                user = rows != null ? rows[0] : null;
            }
            return user;
        }
        set { user = value; }
    }

    /// <summary>
    /// The ek_user_activity row of the stored userid.
    /// </summary>
    public ek_user_activity UserActivity
    {
        get
        {
            if (userActivity == null)
            {
                ek_user_activity[] rows = UserQuery.SELECT<ek_user_activity>("userid", int.Parse(Register.GetString("userid", "0")));
                userActivity = rows != null ? rows[0] : null;
            }
            return userActivity;
        }
    }

    /// <summary>
    /// The cloud backup's log for the stored userid, made when there is none yet.
    /// </summary>
    public ek_cloud_log UserCloudLog
    {
        get
        {
            if (userCloudLog == null)
            {
                int userid = int.Parse(Register.GetString("userid", "0"));
                ek_cloud_log[] rows = SystemQuery.SELECT<ek_cloud_log>("userid", userid);
                if (rows == null)
                {
                    ek_cloud_log log = new ek_cloud_log();
                    log.Userid = userid;
                    SystemQuery.INSERT(log);
                    rows = new ek_cloud_log[] { log };
                }
                userCloudLog = rows[0];
            }
            return userCloudLog;
        }
    }

    /// <summary>
    /// Forgets the cached user rows, so they are read again for the stored ids.
    /// </summary>
    public void resetUser()
    {
        user = null;
        userActivity = null;
        userCloudLog = null;
    }

    public void initCloudDB()
    {
        UserQuery.OpenDB();
    }

    /// <summary>
    /// Opens the user database again, as after its file was replaced or a login, and joins its channels.
    /// </summary>
    public void resetCloudDB()
    {
        UserQuery.CloseDB();
        UserQuery = new Query("clouddb.sqlite", string.Empty);
        resetUser();
        joinUserChannels();
    }
    #endregion

    #region shared
    public Color GreenColor(float alpha)
    {
        Color color = EkLessonExtraConstant.GREEN_COLOR_49;
        color.a = alpha;
        return color;
    }

    /// <summary>
    /// Records a finished task of the given mission type in ek_user_assignment, once (a daily task
    /// once a day): the home screen's open row of the task is marked done, else a done row is added.
    /// </summary>
    public void processAssignment(int missiontype, string date, string assignmentid)
    {
        int userid = int.Parse(Register.GetString("userid", "0"));
        ek_user_assignment[] rows = UserQuery.SELECT<ek_user_assignment>("userid", userid) ?? new ek_user_assignment[0];
        rows = Array.FindAll(rows, r => r.Assignmentid == int.Parse(assignmentid) && (missiontype != 0 || r.Setdate == date));
        if (Array.Exists(rows, r => r.Status != 0)) return;
        ek_user_assignment row = rows.Length > 0 ? rows[0] : new ek_user_assignment();
        row.Userid = userid;
        row.Assignmentid = int.Parse(assignmentid);
        row.Missiontype = missiontype;
        row.Status = 1;
        row.Setdate = date;
        row.Finishdate = date;
        row.Clientdate = DateTime.Now.Ticks.ToString();
        row.Push = 1;
        ek_system_assignment[] tasks = SystemQuery.SELECT<ek_system_assignment>("assignmentid", row.Assignmentid);
        if (tasks != null)
        {
            row.Title = tasks[0].Title;
            row.Detail = tasks[0].Detail;
            row.Rewardtype = tasks[0].Rewardtype;
            row.Content1 = tasks[0].Content1;
            row.Content2 = tasks[0].Content2;
        }
        if (rows.Length > 0) updateData_ek_user_assignment(row);
        else UserQuery.INSERT(row);
    }

    /// <summary>
    /// Shows a user's face on the target's Image: from its cache file, else from the server,
    /// which is then cached.
    /// </summary>
    public void processUserFace(string photo, GameObject target)
    {
        showImage("faces", photo, target);
    }

    /// <summary>
    /// Shows an image of the server's data folder on the target's Image: from its cache file, else
    /// downloaded and then cached.
    /// </summary>
    private void showImage(string folder, string photo, GameObject target)
    {
        if (string.IsNullOrEmpty(photo)) return;
        string url = BaseServerDataUrl + "/" + folder + "/" + photo;
        string path = Application.persistentDataPath + "/" + url.GetHashCode();
        if (File.Exists(path)) setImage(File.ReadAllBytes(path), target);
        else StartCoroutine(downloadImage(url, path, target));
    }

    private IEnumerator downloadImage(string url, string path, GameObject target)
    {
        UnityWebRequest www = UnityWebRequest.Get(url);
        yield return www.SendWebRequest();
        if (www.isError) yield break;
        File.WriteAllBytes(path, www.downloadHandler.data);
        setImage(www.downloadHandler.data, target);
    }

    private void setImage(byte[] bytes, GameObject target)
    {
        Texture2D texture = new Texture2D(2, 2);
        if (!texture.LoadImage(bytes) || target == null) return;
        Image image = target.GetComponent<Image>();
        image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        image.enabled = true;
    }

    /// <summary>
    /// The banner ad: no ad service runs here, so nothing is shown and it takes no height.
    /// </summary>
    public void showGoogleBanner()
    {
    }

    public void hiddenGoogleBanner()
    {
    }

    public float getAdHeight()
    {
        return 0f;
    }
    #endregion

    #region chat
    /// <summary>
    /// The members of each group chat, under its channel id, as chat/getgroupchannellist gave them.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<ek_users>> mGroupChannelUserDic =
        new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<ek_users>>();

    /// <summary>
    /// Joins the channel on the chat server, named by its id, so its texts arrive. The chat box sends
    /// to the channel of the open chat.
    /// </summary>
    public void joinNewChannel(ek_user_channels channel)
    {
        string name = channel.Channelid.ToString();
        EKMasterServer.Msf.Client.Chat.JoinChannel(name, (bool ok, string error) => {
            if (!ok) Debug.Log("join channel " + name + ": " + error);
        });
    }

    /// <summary>
    /// Joins the user's channels that are neither blocked (enable 1) nor taken off the list (visible 1),
    /// as when the app starts or the user logs in.
    /// </summary>
    public void joinUserChannels()
    {
        ek_user_channels[] rows = UserQuery.SELECT<ek_user_channels>("WHERE userid = $p0 AND enable = 0 AND visible = 0",
            new object[] { int.Parse(Register.GetString("userid", "0")) });
        if (rows == null) return;
        foreach (ek_user_channels row in rows) joinNewChannel(row);
    }

    /// <summary>
    /// Leaves the channel on the chat server, so its messages no longer arrive.
    /// </summary>
    public void leaveChannel(ek_user_channels channel)
    {
        string name = channel.Channelid.ToString();
        EKMasterServer.Msf.Client.Chat.LeaveChannel(name, (bool ok, string error) => {
            if (!ok) Debug.Log("leave channel " + name + ": " + error);
        });
    }
    #endregion

    #region accounts
    /// <summary>
    /// Minutes an SMS code stays valid; also how long the send limit holds after the last code.
    /// </summary>
    public const int CodeMinutes = 10;

    /// <summary>
    /// The phone or e-mail last typed on the login, register or forgotten-password box.
    /// </summary>
    public string LoginPhone;

    /// <summary>
    /// Stores an SMS code the server sent for the phone.
    /// </summary>
    public void inseartData_ek_user_code(string phone, string code)
    {
        ek_user_code row = new ek_user_code();
        row.Userid = int.Parse(Register.GetString("userid", "0"));
        row.Phone = phone;
        row.Code = code;
        row.Date = DateTime.Now.Ticks.ToString();
        row.Simpledate = EkLessonExtraConstant.formatDate2();
        UserQuery.INSERT(row);
    }

    /// <summary>
    /// Marks the rows of a code with the user it served and whether it was used.
    /// </summary>
    public void updateData_ek_user_code(string code, string userid, int used)
    {
        ek_user_code[] rows = UserQuery.SELECT<ek_user_code>("code", code) ?? new ek_user_code[0];
        foreach (ek_user_code row in rows)
        {
            row.Userid = int.Parse(userid);
            row.Used = used;
            UserQuery.UPDATE(row, "id", row.Id);
        }
    }

    /// <summary>
    /// How many codes are stored for the phone.
    /// </summary>
    public int codeCount(string phone)
    {
        ek_user_code[] rows = UserQuery.SELECT<ek_user_code>("phone", phone);
        return rows == null ? 0 : rows.Length;
    }

    public bool containCode(string phone, string code)
    {
        ek_user_code[] rows = UserQuery.SELECT<ek_user_code>("phone", phone) ?? new ek_user_code[0];
        return Array.Exists(rows, r => r.Code == code);
    }

    /// <summary>
    /// True when the code (an empty one: the newest code of all) was sent more than CodeMinutes ago,
    /// or no such code is stored.
    /// </summary>
    public bool codeOvertime(string code)
    {
        ek_user_code[] rows = string.IsNullOrEmpty(code) ? UserQuery.SELECT<ek_user_code>("ORDER BY id")
            : UserQuery.SELECT<ek_user_code>("code", code);
        return rows == null || isOvertime(rows[rows.Length - 1]);
    }

    /// <summary>
    /// Deletes the codes sent more than CodeMinutes ago.
    /// </summary>
    public void resetOvertimeCode()
    {
        ek_user_code[] rows = UserQuery.SELECT<ek_user_code>(string.Empty) ?? new ek_user_code[0];
        foreach (ek_user_code row in Array.FindAll(rows, isOvertime))
            UserQuery.DELETE<ek_user_code>("id", row.Id);
    }

    private bool isOvertime(ek_user_code row)
    {
        return DateTime.Now - new DateTime(long.Parse(row.Date)) > TimeSpan.FromMinutes(CodeMinutes);
    }
    #endregion

    #region word
    /// <summary>
    /// Turns on the word scene's per-event logs (drags, collisions).
    /// </summary>
    public static bool LOG_LOCK = false;

    /// <summary>
    /// Shows a word's picture on the target's Image when the lesson's bundle lacks it: from its cache
    /// file, else from the server's word pictures, which is then cached.
    /// </summary>
    public void processEnglishWordPicture(string photo, GameObject target)
    {
        showImage("allenwordpicture", photo, target);
    }
    #endregion

    #region home
    /// <summary>
    /// The store rows of single lessons on sale, by lesson id; EkHomeSceneController.processStore fills it.
    /// </summary>
    public Dictionary<string, ek_system_store> BookStoreDictionary = new Dictionary<string, ek_system_store>();

    /// <summary>
    /// The broadcast ticker's queue: EkHomeScrollText shows and removes the first message.
    /// </summary>
    public List<string> mScrollList = new List<string>();

    /// <summary>
    /// Set when this run made the device's user, so the home screen welcomes it.
    /// </summary>
    public bool isNewUser;

    /// <summary>
    /// The dialog ad's sprite, once loaded.
    /// </summary>
    public object loadingadsprite;

    /// <summary>
    /// The stored user's lessons, as getUserStudyLesssons last read them.
    /// </summary>
    public ek_user_lesson[] userStudyLessons;

    /// <summary>
    /// The running app's version number.
    /// </summary>
    public string AppVersion { get { return "1"; } }

    /// <summary>
    /// Queues a message on the broadcast ticker.
    /// </summary>
    public void processGlobalMessage(string msg)
    {
        mScrollList.Add(msg);
    }

    /// <summary>
    /// Reads the stored user's lessons again, for the home list.
    /// </summary>
    public void getUserStudyLesssons()
    {
        userStudyLessons = UserQuery.SELECT<ek_user_lesson>("userid", int.Parse(Register.GetString("userid", "0")));
    }

    /// <summary>
    /// Records that the data of this app version is in place.
    /// </summary>
    public void updateAPP(string version)
    {
        Register.SetString("oldversion", version);
    }

    /// <summary>
    /// Unpacks the zip file into the folder at once; every type of archive unpacks the same way.
    /// </summary>
    public void unzipFile(string zip, string path, int type, string zipname)
    {
        Debug.Log("unzipFile:" + zipname);
        EkFileSaveAndZip.Unzip(zip, path, null);
    }

    private static readonly System.Reflection.MethodInfo selectByKey = typeof(Query).GetMethod("SELECT", new Type[] { typeof(string), typeof(object) });

    /// <summary>
    /// Sends the stored user's rows marked push = 1 of the "|"-separated tables to the server
    /// (app/pushdata), each table's rows as JSON under its name; once the server took them they are
    /// marked pushed and the cloud log notes that the user database changed since its last backup.
    /// finished gets whether it took them (true when there was nothing to send).
    /// </summary>
    public void processUpdateData(string tables, Action<bool> finished)
    {
        string userid = Register.GetString("userid", "0");
        HttpData data = new HttpData(Http.CreateURL(new List<string> { BaseServerUrl, "app", "pushdata" }));
        data.headers.Add("Content-Type", "application/json");
        data.datas.Add("userid", userid);
        data.datas.Add("tables", tables);
        List<KeyValuePair<string, object>> marks = new List<KeyValuePair<string, object>>();
        foreach (string table in tables.Split('|'))
        {
            Type model = typeof(ek_users).Assembly.GetType("EvroRo." + table);
            List<object> rows = new List<object>();
            Array found = (Array)selectByKey.MakeGenericMethod(model).Invoke(UserQuery, new object[] { "push", 1 });
            foreach (object row in found ?? new object[0])
            {
                if (ModelFields.Find(model, "userid").GetValue(row).ToString() != userid) continue;
                rows.Add(row);
                marks.Add(new KeyValuePair<string, object>(table, ModelFields.Find(model, "id").GetValue(row)));
            }
            data.datas.Add(table, JsonUtil.ToJson(rows));
        }
        if (marks.Count == 0)
        {
            if (finished != null) finished(true);
            return;
        }
        data.finishedDelegate = (UnityWebRequest www) =>
        {
            bool success = www != null && !www.isError && bool.Parse(JsonUtil.FromJson(www.downloadHandler.text)["success"].ToString());
            if (success)
            {
                foreach (KeyValuePair<string, object> mark in marks)
                {
                    UserQuery.ExecuteNonQuery("UPDATE \"" + mark.Key + "\" SET push = 0 WHERE id = $p0", mark.Value);
                }
                UserCloudLog.Updatedb = 1;
                updateData_ek_cloud_log(UserCloudLog);
            }
            if (finished != null) finished(success);
        };
        HttpManager.Instance.Post(data);
    }

    private static readonly int[] SUBSCRIBE_TYPES = new int[] { 41, 42, 43, 44, 51, 52, 53, 54, 61, 62, 63, 64 };

    /// <summary>
    /// The stored user's subscriptions (the store's types 41-64) that have not ended yet.
    /// </summary>
    private List<ek_user_purchase> runningSubscriptions()
    {
        List<ek_user_purchase> running = new List<ek_user_purchase>();
        ek_user_purchase[] purchases = UserQuery.SELECT<ek_user_purchase>("userid", int.Parse(Register.GetString("userid", "0")));
        foreach (ek_user_purchase purchase in purchases ?? new ek_user_purchase[0])
        {
            long end;
            if (Array.IndexOf(SUBSCRIBE_TYPES, purchase.Type) >= 0 && long.TryParse(purchase.Enddate, out end) && end > DateTime.Now.Ticks)
            {
                running.Add(purchase);
            }
        }
        return running;
    }

    /// <summary>
    /// False while a running subscription that binds one course (the 4x and 5x plans; 6x plans bind
    /// every course) has no course bound to it yet.
    /// </summary>
    public bool checkUserPurchase()
    {
        return runningSubscriptions().TrueForAll(p => p.Type > 60 || p.Lessonid != 0);
    }

    /// <summary>
    /// True when a running subscription ends within 7 days.
    /// </summary>
    public bool checkUserSubscribeDate()
    {
        return runningSubscriptions().Exists(p => long.Parse(p.Enddate) - DateTime.Now.Ticks <= TimeSpan.TicksPerDay * 7);
    }
    #endregion

    #region ask
    /// <summary>
    /// Shows a question's uploaded photo on the target's Image: from its cache file, else from the
    /// server's question photos, which is then cached.
    /// </summary>
    public void processLessonAskImage(string photo, GameObject target)
    {
        showImage("ask", photo, target);
    }
    #endregion

    #region lessons
    /// <summary>
    /// The lessons whose bundles are to be fetched (each an AssetBundleInitialMultipleDownloader's
    /// bookDownloadItemData), the bundle being fetched and how many in all.
    /// </summary>
    public List<ItemData> bookUpdateList = new List<ItemData>();
    public int downloadAssetBundleIndex;
    public int downloadAssetBundleCount;

    private Dictionary<string, ek_system_lesson_statistic> lessonStatistics;

    /// <summary>
    /// The build of the app's resources: each build reads its own lesson resource index.
    /// </summary>
    public string InnerBuildingVersion { get { return "1"; } }

    /// <summary>
    /// The system database's study and rating totals, by lesson id.
    /// </summary>
    public Dictionary<string, ek_system_lesson_statistic> LessonStatisticDictionary
    {
        get
        {
            if (lessonStatistics == null)
            {
                lessonStatistics = new Dictionary<string, ek_system_lesson_statistic>();
                foreach (ek_system_lesson_statistic row in SystemQuery.SELECT<ek_system_lesson_statistic>(string.Empty) ?? new ek_system_lesson_statistic[0])
                    lessonStatistics[row.Lessonid.ToString()] = row;
            }
            return lessonStatistics;
        }
    }

    /// <summary>
    /// "bundle|database" of the lesson's base lesson, empty when it has none.
    /// </summary>
    public string getBaseBundle(ek_system_lesson lesson)
    {
        ek_system_lesson[] bases = lesson.Baselessonid == 0 ? null : SystemQuery.SELECT<ek_system_lesson>("lessonid", lesson.Baselessonid);
        return bases == null ? string.Empty : bases[0].Assetbundle + "|" + bases[0].Sqlite1.Replace(".sqlite", string.Empty);
    }

    /// <summary>
    /// Once a lesson's database is unpacked: the stored user gets a study row (to be pushed) for each
    /// skill of the lesson it lacks, and the word scene takes up the lesson added last.
    /// </summary>
    public void processResetLessonStudyData(ek_system_lesson lesson)
    {
        int userid = int.Parse(Register.GetString("userid", "0"));
        Query book = new Query(lesson.Sqlite1, EkLessonSqlitePassword.getLessonSqlitePassword(lesson.Sqlite1));
        ek_lesson_skill[] skills = book.SELECT<ek_lesson_skill>(string.Empty) ?? new ek_lesson_skill[0];
        book.CloseDB();
        ek_user_lesson_skill[] owned = UserQuery.SELECT<ek_user_lesson_skill>("userid", userid) ?? new ek_user_lesson_skill[0];
        foreach (ek_lesson_skill skill in skills)
        {
            if (Array.Exists(owned, s => s.Lessonid == lesson.Lessonid && s.Skillid == skill.Skillid)) continue;
            ek_user_lesson_skill row = new ek_user_lesson_skill();
            row.Userid = userid;
            row.Lessonid = lesson.Lessonid;
            row.Skillid = skill.Skillid;
            row.Alldaytime = skill.Alldaytime;
            row.Begindate = DateTime.Now.Ticks.ToString();
            row.Clientdate = row.Begindate;
            row.Push = 1;
            inseartData_ek_user_lesson_skill(row);
        }
        EkLessonManager.Instance.bookItemData = null;
    }
    #endregion

    #region tools
    /// <summary>
    /// The newest lesson version this app opens: a lesson (or tool) of a higher Version needs an
    /// update of the app.
    /// </summary>
    public string AppLessonVersion { get { return "1"; } }

    /// <summary>
    /// Gives each Image under parent that is named after one of the loaded sprites that sprite.
    /// </summary>
    public void SetUI2DSpriteValue(GameObject parent, List<object> objs)
    {
        foreach (Image image in parent.GetComponentsInChildren<Image>(true))
        {
            Sprite sprite = objs.Find(o => o is Sprite && ((Sprite)o).name == image.name) as Sprite;
            if (sprite != null) image.sprite = sprite;
        }
    }
    #endregion

    #region tables

    public EvroRo.ek_app_update[] selectData_ek_app_update(string condition)
    {
        return SystemQuery.SELECT<EvroRo.ek_app_update>(condition);
    }

    public EvroRo.ek_system_assignment[] selectData_ek_system_assignment(string condition)
    {
        return SystemQuery.SELECT<EvroRo.ek_system_assignment>(condition);
    }

    public EvroRo.ek_system_channels[] selectData_ek_system_channels(string condition)
    {
        return SystemQuery.SELECT<EvroRo.ek_system_channels>(condition);
    }

    public EvroRo.ek_system_lesson[] selectData_ek_system_lesson(string condition)
    {
        return SystemQuery.SELECT<EvroRo.ek_system_lesson>(condition);
    }

    public EvroRo.ek_system_message[] selectData_ek_system_message(string condition)
    {
        return SystemQuery.SELECT<EvroRo.ek_system_message>(condition);
    }

    public EvroRo.ek_system_product[] selectData_ek_system_product(string condition)
    {
        return SystemQuery.SELECT<EvroRo.ek_system_product>(condition);
    }

    public EvroRo.ek_system_search[] selectData_ek_system_search(string condition)
    {
        return SystemQuery.SELECT<EvroRo.ek_system_search>(condition);
    }

    public EvroRo.ek_system_store[] selectData_ek_system_store(string condition)
    {
        return SystemQuery.SELECT<EvroRo.ek_system_store>(condition);
    }

    public EvroRo.ek_system_store_discount[] selectData_ek_system_store_discount(string condition)
    {
        return SystemQuery.SELECT<EvroRo.ek_system_store_discount>(condition);
    }

    public EvroRo.ek_user_activity[] selectData_ek_user_activity(string condition)
    {
        return UserQuery.SELECT<EvroRo.ek_user_activity>(condition);
    }

    public EvroRo.ek_user_assignment[] selectData_ek_user_assignment(string condition)
    {
        return UserQuery.SELECT<EvroRo.ek_user_assignment>(condition);
    }

    public EvroRo.ek_user_channel_message[] selectData_ek_user_channel_message(string condition)
    {
        return UserQuery.SELECT<EvroRo.ek_user_channel_message>(condition);
    }

    public EvroRo.ek_user_lesson[] selectData_ek_user_lesson(string condition)
    {
        return UserQuery.SELECT<EvroRo.ek_user_lesson>(condition);
    }

    public EvroRo.ek_user_lesson_examlist_records[] selectData_ek_user_lesson_examlist_records(string condition)
    {
        return UserQuery.SELECT<EvroRo.ek_user_lesson_examlist_records>(condition);
    }

    public EvroRo.ek_user_lesson_skill[] selectData_ek_user_lesson_skill(string condition)
    {
        return UserQuery.SELECT<EvroRo.ek_user_lesson_skill>(condition);
    }

    public EvroRo.ek_user_product[] selectData_ek_user_product(string condition)
    {
        return UserQuery.SELECT<EvroRo.ek_user_product>(condition);
    }

    public EvroRo.ek_user_purchase[] selectData_ek_user_purchase(string condition)
    {
        return UserQuery.SELECT<EvroRo.ek_user_purchase>(condition);
    }

    public EvroRo.ek_users[] selectData_ek_users(string condition)
    {
        return UserQuery.SELECT<EvroRo.ek_users>(condition);
    }

    public void inseartData_ek_system_channels(EvroRo.ek_system_channels data)
    {
        SystemQuery.INSERT(data);
    }

    public void inseartData_ek_user_activity(EvroRo.ek_user_activity data)
    {
        UserQuery.INSERT(data);
    }

    public void inseartData_ek_user_assignment(EvroRo.ek_user_assignment data)
    {
        UserQuery.INSERT(data);
    }

    public void inseartData_ek_user_billing_list(EvroRo.ek_user_billing_list data)
    {
        UserQuery.INSERT(data);
    }

    public void inseartData_ek_user_channel_message(EvroRo.ek_user_channel_message data)
    {
        UserQuery.INSERT(data);
    }

    public void inseartData_ek_user_channels(EvroRo.ek_user_channels data)
    {
        UserQuery.INSERT(data);
    }

    public void inseartData_ek_user_lesson(EvroRo.ek_user_lesson data)
    {
        UserQuery.INSERT(data);
    }

    public void inseartData_ek_user_lesson_skill(EvroRo.ek_user_lesson_skill data)
    {
        UserQuery.INSERT(data);
    }

    public void inseartData_ek_user_product(EvroRo.ek_user_product data)
    {
        UserQuery.INSERT(data);
    }

    public void inseartData_ek_user_purchase(EvroRo.ek_user_purchase data)
    {
        UserQuery.INSERT(data);
    }

    public void inseartData_ek_users(EvroRo.ek_users data)
    {
        UserQuery.INSERT(data);
    }

    public void updateData_ek_app_update(EvroRo.ek_app_update data)
    {
        SystemQuery.UPDATE(data, "id", data.Id);
    }

    public void updateData_ek_cloud_log(EvroRo.ek_cloud_log data)
    {
        SystemQuery.UPDATE(data, "id", data.Id);
    }

    public void updateData_ek_system_channels(EvroRo.ek_system_channels data)
    {
        SystemQuery.UPDATE(data, "id", data.Id);
    }

    public void updateData_ek_system_search(EvroRo.ek_system_search data)
    {
        SystemQuery.UPDATE(data, "id", data.Id);
    }

    public void updateData_ek_user_activity(EvroRo.ek_user_activity data)
    {
        UserQuery.UPDATE(data, "id", data.Id);
    }

    public void updateData_ek_user_assignment(EvroRo.ek_user_assignment data)
    {
        UserQuery.UPDATE(data, "id", data.Id);
    }

    public void updateData_ek_user_billing_list(EvroRo.ek_user_billing_list data)
    {
        UserQuery.UPDATE(data, "id", data.Id);
    }

    public void updateData_ek_user_channels(EvroRo.ek_user_channels data)
    {
        UserQuery.UPDATE(data, "id", data.Id);
    }

    public void updateData_ek_user_friends(EvroRo.ek_user_friends data)
    {
        UserQuery.UPDATE(data, "id", data.Id);
    }

    public void updateData_ek_user_lesson(EvroRo.ek_user_lesson data)
    {
        UserQuery.UPDATE(data, "id", data.Id);
    }

    public void updateData_ek_user_lesson_examlist_records(EvroRo.ek_user_lesson_examlist_records data)
    {
        UserQuery.UPDATE(data, "id", data.Id);
    }

    public void updateData_ek_user_lesson_skill(EvroRo.ek_user_lesson_skill data)
    {
        UserQuery.UPDATE(data, "id", data.Id);
    }

    public void updateData_ek_user_product(EvroRo.ek_user_product data)
    {
        UserQuery.UPDATE(data, "id", data.Id);
    }

    public void updateData_ek_users(EvroRo.ek_users data)
    {
        UserQuery.UPDATE(data, "id", data.Id);
    }

    public void deleteData_ek_system_channels(EvroRo.ek_system_channels data)
    {
        SystemQuery.DELETE<EvroRo.ek_system_channels>("id", data.Id);
    }

    public void deleteData_ek_user_activity(EvroRo.ek_user_activity data)
    {
        UserQuery.DELETE<EvroRo.ek_user_activity>("id", data.Id);
    }

    public void deleteData_ek_user_assignment(EvroRo.ek_user_assignment data)
    {
        UserQuery.DELETE<EvroRo.ek_user_assignment>("id", data.Id);
    }

    public void deleteData_ek_user_lesson(EvroRo.ek_user_lesson data)
    {
        UserQuery.DELETE<EvroRo.ek_user_lesson>("id", data.Id);
    }

    public void deleteData_ek_user_lesson_skill(EvroRo.ek_user_lesson_skill data)
    {
        UserQuery.DELETE<EvroRo.ek_user_lesson_skill>("id", data.Id);
    }

    public void deleteData_ek_user_product(EvroRo.ek_user_product data)
    {
        UserQuery.DELETE<EvroRo.ek_user_product>("id", data.Id);
    }

    public void deleteData_ek_user_purchase(EvroRo.ek_user_purchase data)
    {
        UserQuery.DELETE<EvroRo.ek_user_purchase>("id", data.Id);
    }

    public void deleteData_ek_users(EvroRo.ek_users data)
    {
        UserQuery.DELETE<EvroRo.ek_users>("id", data.Id);
    }

    #endregion
}
