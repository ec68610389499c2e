/*
 * Runs the home screen's top bar. Its buttons either open pop-up scenes through
 * ElroLin.SceneManager loading jobs or hand off to sibling components on the same GameObject, such
 * as EkMask and the bag and assignment scroll views. Listeners are attached in OnEnable and
 * removed in OnDisable. The bag button first syncs the user's products from the server when the
 * "userproduct" register flag is not "0", stores any products missing locally, then clears the
 * flag so later presses go straight to the local bag view. refreshMail recounts unread messages in
 * the local store and is also passed as a callback to the mail scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using ElroLin;

/// <summary>
/// 1、程序的头部信息显示组件.
/// </summary>
public class EkHomeTopBox : MonoBehaviour {

    // 左侧部分 - diamondButton
    public Button diamondButton;
    public Text diamondText;

    // 左侧部分 - coinButton
    public Button coinButton;
    public Text coinText;

    // 左侧部分 - firstBuy
    public Button firstBuyButton;

    // 左侧部分 - 转盘
    public Button wheelButton;

    // 左侧部分 - 任务
    public Button missionButton;

    // 左侧部分 - 邮件
    public Button mailButton;

    // 左侧部分 - 背包
    public Button bagButton;

    // 左侧部分 - firstGame
    public GameObject first;

    // 左侧部分 - 动态图
    public GameObject gif;

    // 左侧部分 - 任务
    public GameObject mission;

    // 左侧部分 - 邮件
    public GameObject mail;
    public GameObject mailIcon;
    public Text mailText;

    // 左侧部分 - wifi信号
    public List<GameObject> wifiList;

    // 右侧部分
    public GameObject leftContent;
    public GameObject detail;
    public Text scrollText;

    // logo
    public GameObject logo;

    private static LoadingJobData.FinishedDelegate cpl;

    private static LoadingJobData.FinishedDelegate cpm;

    void Awake()
    {

    }


    /// <summary>
    /// Plays the entrance animation for the logo and starts the looping scale and rotation on the
    /// mission icon; the loop flags are set before Reset and MoveIn.
    /// </summary>
    void Start()
    {
        // logo
        GAui gauiLogo = logo.GetComponent<GAui>();
        gauiLogo.Reset();
        gauiLogo.MoveIn();

        // mission
        GAui gauiMission = mission.GetComponent<GAui>();
        gauiMission.m_ScaleLoop.Enable = true;
        gauiMission.m_RotationLoop.Enable = true;
        gauiMission.Reset();
        gauiMission.MoveIn();

    }

    /// <summary>
    /// Builds the query from the stored user id, defaulting to "0", and counts rows still marked
    /// unread.
    /// </summary>
    public void refreshMail()
    {
        Debug.Log("EkHomeTopBox 000");
        string where = "where userid = " + ElroLin.Register.GetString("userid", "0") + " And isread = 0";

        EvroRo.ek_system_message[] message = EkInitManager.Instance.selectData_ek_system_message(where);

        // Hidden first so a null result, meaning no unread rows, leaves the badge off.
        mailIcon.SetActive(false);

        if (message != null)
        {
            Debug.Log("EkHomeTopBox 111");
            // 设置未读邮件个数
            mailIcon.SetActive(true);
            mailText.text = "" + (message.Length);
        }

    }


    /// <summary>
    /// Paired with OnDisable: listeners are added on every enable, so removing them on disable
    /// keeps each click from firing its handler more than once after re-enabling.
    /// </summary>
    void OnEnable()
    {
        diamondButton.onClick.AddListener(() => diamondButtonClick());
        coinButton.onClick.AddListener(() => coinButtonClick());
        firstBuyButton.onClick.AddListener(() => buyButtonClick());
        wheelButton.onClick.AddListener(() => wheelButtonClick());
        missionButton.onClick.AddListener(() => missionButtonClick());
        mailButton.onClick.AddListener(() => mailButtonClick());
        bagButton.onClick.AddListener(() => bagButtonClick());
    }

    void OnDisable()
    {
        // RemoveAllListeners clears only listeners added from script, so any set in the Inspector
        // remain.
        diamondButton.onClick.RemoveAllListeners();
        coinButton.onClick.RemoveAllListeners();
        firstBuyButton.onClick.RemoveAllListeners();
        wheelButton.onClick.RemoveAllListeners();
        missionButton.onClick.RemoveAllListeners();
        mailButton.onClick.RemoveAllListeners();
        bagButton.onClick.RemoveAllListeners();
    }

    void reset()
    {
    }

    /// <summary>
    /// Opens StoreScene as a pop-up with type "diamond"; the scene settings are only applied inside
    /// finishedDelegate, once the loading job hands over its controller.
    /// </summary>
    public void diamondButtonClick()
    {
        EkLessonManager.Instance.playAudio("mainclick");

        LoadingJobData jobData = new LoadingJobData(string.Empty);
        jobData.PutExtra("message", string.Empty);
        jobData.finishedDelegate = (List<System.Object> obj, LoadingJobController job) =>
        {
            job.PutExtra("type", "diamond");

            job.nextSceneName = "StoreScene";

            job.LoadAssetBundle(null);
        };
        jobData.nextScenePopUp = true;
        ElroLin.SceneManager.Instance.LoadingJob(jobData, null, null);
    }

    /// <summary>
    /// Coin handling lives in the EkMask component, which must sit on this same GameObject.
    /// </summary>
    public void coinButtonClick()
    {
        EkMask mask = this.gameObject.GetComponent<EkMask>();
        mask.coinButtonClick();
    }

    /// <summary>
    /// Takes the same store path as diamondButtonClick, type "diamond", but without the click
    /// sound.
    /// </summary>
    public void buyButtonClick()
    {
        Debug.Log("buyButtonClick");
        LoadingJobData jobData = new LoadingJobData(string.Empty);
        jobData.PutExtra("message", string.Empty);
        jobData.finishedDelegate = (List<System.Object> obj, LoadingJobController job) =>
        {
            job.PutExtra("type", "diamond");

            job.nextSceneName = "StoreScene";

            job.LoadAssetBundle(null);
        };
        jobData.nextScenePopUp = true;
        ElroLin.SceneManager.Instance.LoadingJob(jobData, null, null);
    }


    /// <summary>
    /// Wheel handling is left to the EkMask on this GameObject.
    /// </summary>
    public void wheelButtonClick()
    {
        EkMask mask = this.gameObject.GetComponent<EkMask>();
        mask.wheelButtonClick();
    }

    public void missionButtonClick()
    {
        EkLessonManager.Instance.playAudio("mainclick");

        processAssignment();
    }

    public void mailButtonClick()
    {
        EkLessonManager.Instance.playAudio("mainclick");

        LoadingJobData jobData = new LoadingJobData(string.Empty);
        jobData.PutExtra("message", string.Empty);

        // The mail scene gets a one-element delegate list so it can call back into refreshMail and
        // update the unread badge after mail is read.
        jobData.finishedDelegate = (List<System.Object> obj, LoadingJobController job) =>
        {

            List<System.Object> list = new List<System.Object>();
            EkDialogBox1.ButtonDelegate delegate1 = (bool _) =>
            {
                Debug.Log("mailButtonClick  333");

                refreshMail();

            };
            list.Add(delegate1);
            job.PutExtra("delegate", list);

            job.PutExtra("type", "mail");

            job.nextSceneName = "ExtraScene";

            job.LoadAssetBundle(null);
        };
        jobData.nextScenePopUp = true;
        ElroLin.SceneManager.Instance.LoadingJob(jobData, null, null);
    }

    public void bagButtonClick()
    {

        // A value other than "0" means the local bag must first be filled from the server; "0"
        // goes straight to the local view.
        if (ElroLin.Register.GetString("userproduct", "0") != "0")
        {
            LoadingJobData jobData = new LoadingJobData(string.Empty);
            // Shows a wait message while the request runs; the HTTP call is only made once this
            // job reaches finishedDelegate.
            jobData.PutExtra("message", "请稍等...");

            jobData.finishedDelegate = (List<System.Object> obj, LoadingJobController job) =>
            {
                List<string> components = new List<string>();

                components.Add(EkInitManager.Instance.BaseServerUrl);
                components.Add("app");
                components.Add("getuserproduct");

                //配置post数据
                Dictionary<string, string> datas = new Dictionary<string, string>();
                datas.Add("userid", ElroLin.Register.GetString("userid", "0"));

                //配置请求表头
                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers.Add("Content-Type", "application/json");

                string url = ElroLin.Http.CreateURL(components);

                //创建请求数据
                ElroLin.HttpData httpJobData = new ElroLin.HttpData(url);
                httpJobData.headers = headers;
                httpJobData.datas = datas;
                httpJobData.popUp = false;
                // Handles three outcomes: no response, a network error, or a response whose JSON
                // success flag decides between storing the products and showing a failure message.
                httpJobData.finishedDelegate = (UnityWebRequest www) =>
                {
                    ElroLin.SceneManager.Instance.Close(null);
                    if (www == null)
                    {
                        LoadingJobData _jobData = new LoadingJobData(string.Empty);
                        _jobData.dialogType = DialogType.FadeInOrOut;
                        _jobData.PutExtra("message", "连接用户服务器失败！");
                        ElroLin.SceneManager.Instance.LoadingJob(_jobData, null, null);
                    }
                    else if (www.isError)
                    {
                        LoadingJobData _jobData = new LoadingJobData(string.Empty);
                        _jobData.dialogType = DialogType.FadeInOrOut;
                        _jobData.PutExtra("message", "连接用户服务器超时！");
                        ElroLin.SceneManager.Instance.LoadingJob(_jobData, null, null);
                    }
                    else
                    {
                        Debug.Log(www.downloadHandler.text);

                        // 解析返回的数据,获取背包物品列表
                        System.Collections.IDictionary jsonTextChild = ElroLin.JsonUtil.FromJson(www.downloadHandler.text);

                        // Boolean.Parse throws unless the value reads as true or false, so the
                        // response must include a "success" key.
                        bool _success = Boolean.Parse(jsonTextChild["success"].ToString());

                        if (_success)
                        {
                            if (jsonTextChild["data"] != null)
                            {
                                System.Collections.IList iList = jsonTextChild["data"] as System.Collections.IList;
                                for (int j = 0; j < iList.Count; j++)
                                {

                                    System.Collections.IDictionary member = iList[j] as System.Collections.IDictionary;

                                    EvroRo.ek_user_product product = ElroLin.JsonUtil.FromJson<EvroRo.ek_user_product>(member);

                                    // Looks up each returned product for this user and inserts it
                                    // only when no local row exists, so repeated syncs do not
                                    // duplicate entries.
                                    string where = "Where userid = " + ElroLin.Register.GetString("userid", "0") + " And productid =" + product.Productid;

                                    EvroRo.ek_user_product[] products = EkInitManager.Instance.selectData_ek_user_product(where);

                                    if (products == null)
                                    {
                                        EkInitManager.Instance.inseartData_ek_user_product(product);
                                    }
                                }
                            }

                            // Cleared only after a successful sync, so a failed request leaves the
                            // flag set and the next press tries the server again.
                            ElroLin.Register.SetString("userproduct", "0");

                            processProduct();
                        }
                        else
                        {
                            LoadingJobData _jobData = new LoadingJobData(string.Empty);
                            _jobData.dialogType = DialogType.FadeInOrOut;
                            _jobData.PutExtra("message", "获取背包列表失败！");
                            ElroLin.SceneManager.Instance.LoadingJob(_jobData, null, null);
                        }
                    }
                    ElroLin.SceneManager.Instance.Close(null);
                };
                //提交请求
                ElroLin.HttpManager.Instance.Post(httpJobData);
            };
            ElroLin.SceneManager.Instance.LoadingJob(jobData, null, null);
        }
        else
        {
            processProduct();
        }

    }

    /// <summary>
    /// Shows a wait message, then closeLate rebuilds the mission list and opens the mission prompt.
    /// </summary>
    void processAssignment()
    {

        LoadingJobData jobData = new LoadingJobData(string.Empty);
        jobData.PutExtra("message", "请稍等...");

        jobData.finishedDelegate = (List<System.Object> obj, LoadingJobController job) =>
        {

            StartCoroutine(closeLate());

        };
        ElroLin.SceneManager.Instance.LoadingJob(jobData, null, null);

    }

    /// <summary>
    /// The half-second delay keeps the wait dialog on screen until SceneManager Close is called at
    /// the end; the mask image is enabled behind the prompt.
    /// </summary>
    public IEnumerator closeLate()
    {
        yield return new WaitForSeconds(0.5f);

        EkAssignmentDataSourceMgr.Get.DoRefreshDataSource();
        EkAssignmentScrollView scrollView = this.gameObject.GetComponent<EkAssignmentScrollView>();
        scrollView.refreshListView();

        EkMask mask = this.gameObject.GetComponent<EkMask>();
        Image maskImage = mask.mask.GetComponent<Image>();
        maskImage.enabled = true;
        GAui gauiMission = mask.promptMission.GetComponent<GAui>();
        gauiMission.Reset();
        gauiMission.MoveIn();

        ElroLin.SceneManager.Instance.Close(null);
    }

    /// <summary>
    /// Rebuilds the bag list from the data source, enables the EkMask overlay and animates in the
    /// bag prompt; it runs after a successful server sync or directly when no sync is needed.
    /// </summary>
    void processProduct()
    {
        EkBagDataSourceMgr.Get.DoRefreshDataSource();
        EkBagScrollView scrollView = this.gameObject.GetComponent<EkBagScrollView>();
        scrollView.refreshListView();

        EkMask mask = this.gameObject.GetComponent<EkMask>();
        Image maskImage = mask.mask.GetComponent<Image>();
        maskImage.enabled = true;
        GAui gauiBag = mask.promptBag.GetComponent<GAui>();
        gauiBag.Reset();
        gauiBag.MoveIn();
    }
}
