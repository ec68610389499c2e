/*
 * Sets up and leaves the English word scene. OnSet reads the "gametype" entry from the passed
 * data, prepares the matching study, play, card or test view through EkEnglishWordDataSourceMgr,
 * and records the mode in EkLessonManager.Instance.skilltype. Start reads gametype, so it relies
 * on OnSet having run. In study mode the shared time clock saves remaining study time into the
 * user lesson skill record. OnTap runs the one-shot callbacks behind a loading screen, uploads the
 * record when it is flagged, then loads MainScene.
 */
using ElroLin;
using EvroRo;
using System;
using System.Collections.Generic;

public class EkWordSceneController : EkSceneController {

    /// <summary>
    /// One-shot callbacks that OnTap invokes and then sets to null, so each runs at most once per
    /// assignment; study mode sets FinishDone to save the remaining time.
    /// </summary>
    private FinishDelegate mFinishDone;
    private FinishDelegate mrefreshFinishDone;
    public delegate void FinishDelegate();

    public FinishDelegate FinishDone { get { return this.mFinishDone; } set { this.mFinishDone = value; } }
    public FinishDelegate RefreshFinishDone { get { return this.mrefreshFinishDone; } set { this.mrefreshFinishDone = value; } }

    string gametype;
    public override void OnSet(object data) {
        base.OnSet(data);
        // The data is a List<object>, and ElroLin.Util.GetListObject takes a Dictionary out of it.
        // A missing gametype key makes the indexer throw KeyNotFoundException. A gametype matching
        // none of the four modes leaves only initUserStudyInfo done.
        List<object> custom = data as List<object>;
        Dictionary<string, object> dic = ElroLin.Util.GetListObject<Dictionary<string, object>>(custom);
        gametype = dic["gametype"] as string;

        EkEnglishWordDataSourceMgr.Get.initUserStudyInfo();
        if (gametype.CompareTo("study") == 0) {
            setStudyTitleAndOther();
            EkLessonManager.Instance.skilltype = "study";
            EkEnglishWordDataSourceMgr.Get.showModel(EkLessonManager.Instance.currentBookData);
            EkEnglishWordDataSourceMgr.Get.processStudyFinish();  
        }
        if (gametype.CompareTo("play") == 0) {
            setPlayTitleAndOther();
            EkLessonManager.Instance.playRightOrWrongDictionary.Clear();
            EkLessonManager.Instance.skilltype = "play";
            EkEnglishWordDataSourceMgr.Get.mask.SetActive(true);
            EkEnglishWordDataSourceMgr.Get.showPlayModel(EkLessonManager.Instance.currentBookData);
            EkEnglishWordDataSourceMgr.Get.processPlayFinish();
        }
        if (gametype.CompareTo("card") == 0) {
            EkLessonManager.Instance.skilltype = "card";
            EkEnglishWordDataSourceMgr.Get.showCardModel();
            EkEnglishWordDataSourceMgr.Get.processCardFinish();
        }
        if (gametype.CompareTo("test") == 0) {
            // Test mode also needs a testtype entry holding an integer string. Int32.Parse throws
            // FormatException for anything else, and ArgumentNullException when the value is null
            // or not a string.
            string testtype = dic["testtype"] as string;
            EkLessonManager.Instance.skilltype = "test";
            EkEnglishWordDataSourceMgr.Get.testType = Int32.Parse(testtype);
            EkEnglishWordDataSourceMgr.Get.showTestModel();
            EkEnglishWordDataSourceMgr.Get.processTestFinish();
        }
    }

    public override void Start() {
        if (gametype.CompareTo("play") == 0 || gametype.CompareTo("card") == 0 || gametype.CompareTo("test") == 0) {
            EkInitManager.Instance.showGoogleBanner();
        }
    }

    /// <summary>
    /// Only the clock's StartDone is assigned here; the other handlers are attached inside it once
    /// the clock starts. At that point the clock is given the saved Studydaytime, and the clock's
    /// FinishDone and UpdateDone are replaced rather than added to.
    /// </summary>
    public void setStudyTitleAndOther() {
        UnityEngine.Debug.Log("setStudyTitleAndOther  000");
        EkWordTitleBox titleBox = EkEnglishWordDataSourceMgr.Get.titlebox.GetComponent<EkWordTitleBox>();
        titleBox.timebox.SetActive(true);
        ItemData itemdata = EkLessonManager.Instance.bookItemData;
        ek_user_lesson_skill userlessonskill = itemdata.mUserLessonSkill as ek_user_lesson_skill;
        EkEnglishWordDataSourceMgr.Get.timeclock.StartDone = (new EkTimeClock.FinishDelegate(delegate () {
            EkEnglishWordDataSourceMgr.Get.timeclock.GiveInifiniteSeconds2(userlessonskill.Studydaytime);
            GAui timeIconAnim = titleBox.timeIcon.GetComponent<GAui>();
            timeIconAnim.AnimDone = (new GAui.AnimDoneDelegate(delegate () {
            }));
            timeIconAnim.MoveIn();
            EkEnglishWordDataSourceMgr.Get.timeclock.FinishDone = null;
            EkEnglishWordDataSourceMgr.Get.timeclock.UpdateDone = null;
            // Each clock update writes lastTime() back into the record and sets Push to 1, which
            // is what makes processUserLessonSkill upload it.
            EkEnglishWordDataSourceMgr.Get.timeclock.UpdateDone = (new EkTimeClock.FinishDelegate(delegate () {
                UnityEngine.Debug.Log("setStudyTitleAndOther  update");
                userlessonskill.Studydaytime = ((EkEnglishWordDataSourceMgr.Get.timeclock.lastTime()).ToString());
                userlessonskill.Push = 1;
                EkInitManager.Instance.updateData_ek_user_lesson_skill(userlessonskill);
            }));

            //时间到了
            EkEnglishWordDataSourceMgr.Get.timeclock.FinishDone = (new EkTimeClock.FinishDelegate(delegate () {
                // On timeout the remaining time is stored as "0" and Studydaydate as the current
                // local DateTime.Now.Ticks, counted in 100-nanosecond units.
                UnityEngine.Debug.Log("setStudyTitleAndOther  1111");
                userlessonskill.Studydaytime = "0";
                userlessonskill.Studydaydate = System.DateTime.Now.Ticks.ToString();
                EkInitManager.Instance.updateData_ek_user_lesson_skill(userlessonskill);
                EkLessonManager.Instance.isStudyTimeOver = true;
            }));
        }));
        // Runs from OnTap when leaving. It stores the clock's remaining time with the current
        // ticks as the date and leaves Push unchanged.
        FinishDone = (new FinishDelegate(delegate () {
            userlessonskill.Studydaytime = ((EkEnglishWordDataSourceMgr.Get.timeclock.lastTime()).ToString());
            userlessonskill.Studydaydate = (System.DateTime.Now.Ticks.ToString());
            EkInitManager.Instance.updateData_ek_user_lesson_skill(userlessonskill);
            UnityEngine.Debug.Log("setStudyTitleAndOther  222:" + userlessonskill.Studydaytime);
            
        }));
    }

    public void setPlayTitleAndOther() {
        EkEnglishWordDataSourceMgr.Get.background.SetActive(true);
    }

    public void OnDragStart() {
        UnityEngine.Debug.Log("EkWordSceneController OnDragStart");
    }

    /// <summary>
    /// Calling UpdateDone first saves the latest remaining time and sets Push before the record may
    /// be uploaded below.
    /// </summary>
    public void OnTap() {
        UnityEngine.Debug.Log("word scene backbutton");
        EkInitManager.Instance.hiddenGoogleBanner();
        if (EkEnglishWordDataSourceMgr.Get.timeclock.UpdateDone != null) {
            EkEnglishWordDataSourceMgr.Get.timeclock.UpdateDone();
        }
        LoadingJobData data = new LoadingJobData(string.Empty);
        data.dialogType = DialogType.LoadingScreen;
        data.loadingScreenasync = true;
        data.PutExtra("message", "请稍等...");
        // Runs when the loading job finishes. The one-shot callbacks run first so the saved record
        // is current, then comes the upload. Only in the upload's finish callback is the next
        // scene set and loaded, and study mode adds a refresh extra.
        data.finishedDelegate = delegate (List<object> obj, LoadingJobController job) {
            if (FinishDone != null) {
                FinishDone();
                FinishDone = null;
            }
            if (RefreshFinishDone != null) {
                RefreshFinishDone();
                RefreshFinishDone = null;
            }
            processUserLessonSkill(delegate () {
                if (EkLessonManager.Instance.skilltype.CompareTo("study") == 0) {
                    job.PutExtra("refresh", "1");
                }

                job.nextSceneName = "MainScene";
                job.LoadAssetBundle();
            });
        };
        SceneManager.Instance.LoadingJob(data);
    }

    /// <summary>
    /// Uploads the user lesson skill record only when Push is 1; otherwise finish runs at once with
    /// no request. The record is sent as a one-element JSON list in lessonskill, together with the
    /// user id (default "0") and empty lesson and activity fields.
    /// </summary>
    public void processUserLessonSkill(FinishDelegate finish = null) {
        ItemData itemdata = EkLessonManager.Instance.bookItemData;
        ek_user_lesson_skill userlessonskill = itemdata.mUserLessonSkill as ek_user_lesson_skill;
        if (userlessonskill.Push != 1) {
            if (finish != null) { 
                finish();
            }
            return;
        }
        List<ek_user_lesson_skill> userlessonskillList = new List<ek_user_lesson_skill>();
        userlessonskillList.Add(userlessonskill);
        string json = JsonUtil.ToJson<ek_user_lesson_skill>(userlessonskillList);

        List<string> urls = new List<string>();
        urls.Add(EkInitManager.Instance.BaseServerUrl);
        urls.Add("lesson");
        urls.Add("checklessonpush");
        Dictionary<string, string> datas = new Dictionary<string, string>();
        datas.Add("userid", Register.GetString("userid", "0"));
        datas.Add("lesson", string.Empty);
        datas.Add("lessonskill", json);
        datas.Add("activity", string.Empty);
        Dictionary<string, string> tempHeader = new Dictionary<string, string>();
        tempHeader.Add("Content-Type", "application/json");
        string urlString = Http.CreateURL(urls);
        HttpData data = new HttpData(urlString);
        data.headers = tempHeader;
        data.datas = datas;
        data.popUp = false;
        // finish runs on every outcome, including a null response or a network error, so leaving
        // the scene goes on after a failed upload. Push returns to 0 and is saved only when the
        // reply's success is true; otherwise it stays 1 and a later call sends the record again.
        data.finishedDelegate = delegate (UnityEngine.Networking.UnityWebRequest www) {
            if (www == null) {

            } else {
                if (!www.isError) {
                    UnityEngine.Debug.Log(www.downloadHandler.text);
                    System.Collections.IDictionary Dic = ElroLin.JsonUtil.FromJson(www.downloadHandler.text);
                    if (Dic["success"] != null && Boolean.Parse(Dic["success"].ToString())) {
                        UnityEngine.Debug.Log("EkWordSceneController processUserLessonSkill ");
                        userlessonskill.Push = 0;
                        EkInitManager.Instance.updateData_ek_user_lesson_skill(userlessonskill);
                    }
                }
            }
            if (finish != null) {
                finish();
            }
        };
        HttpManager.Instance.Post(data);
    }

}
