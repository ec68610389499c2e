/*
 * Drives a Unity detail panel for the question in EkAskDetailDataSourceMgr.Get.currentData, with
 * one button that toggles and submits a reward and one that opens an edit or answer box.
 * showAskDetailBox calls reset, which reads the current question to pick labels, the type value
 * and which buttons show, then slides the panel in; hiddenAskDetailBox slides it out and calls
 * FinishDone when the animation ends. The reward path runs gifButtonClick, checkSelect and
 * processDashang in that order, sharing isDashang and selectAnswer on the data source manager. A
 * successful server reply marks the question settled and refreshes both scroll views.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ElroLin;
using DG.Tweening;
using EvroRo;

public class EkAskDetailBox : MonoBehaviour 
{
  [SerializeField]
  private GameObject askdetailBox;
  public GameObject contentbox;
  public Button gifButton;
  public Text gifText;
  public Button editButton;
  public Text editText;

  public int type;
  public bool isOwn;

  public delegate void FinishDelegate();

  private FinishDelegate mFinishDone;
  /// <summary>
  /// Called from MoveOut's animation callback once the hide animation ends; when null, nothing
  /// runs.
  /// </summary>
  public FinishDelegate FinishDone
  {
    get { return mFinishDone; }
    set { mFinishDone = value; }
  }

  void Awake()
  {
    processScreen();
  }

  public void processScreen()
  {
    RectTransform rect = contentbox.GetComponent<RectTransform>();
    Vector2 offsetMin = rect.offsetMin;
    // Sets the bottom edge offset of contentbox to the ad height, so the content sits above the
    // strip that height covers; Awake runs this once per object.
    offsetMin.y = EkInitManager.Instance.getAdHeight();
    rect.offsetMin = offsetMin;
  }
  
  void OnEnable()
  {
    gifButton.onClick.AddListener(() => {
      gifButtonClick();
    });

    editButton.onClick.AddListener(() => {
      editButtonClick();
    });
  }

  void OnDisable()
  {
    // The listeners OnEnable adds go, so enabling again adds each once.
    gifButton.onClick.RemoveAllListeners();
    editButton.onClick.RemoveAllListeners();
  }

  public void gifButtonClick()
  {
    // The first press enters reward mode and clears selectAnswer; the second press either submits,
    // when checkSelect finds an answer, or leaves the mode. A question with no answer list ignores
    // the press.
    ItemData tempData = EkAskDetailDataSourceMgr.Get.currentData;
    
    if(tempData.mLessonAnswer != null)
    {
      if(!EkAskDetailDataSourceMgr.Get.isDashang)
      {
        gifText.text = "提交";
        EkAskDetailDataSourceMgr.Get.isDashang = true;
          
        EkAskDetailDataSourceMgr.Get.selectAnswer = null;
      }
      else
      {
        // On submit this returns before the refresh below and leaves isDashang true; the server
        // callback refreshes the lists instead, and reset clears the flag on the next show.
        if(checkSelect())
        {
          processDashang();
          return;
        }
        gifText.text = "打赏";
        EkAskDetailDataSourceMgr.Get.isDashang = false;
      }
      
      EkAskDetailScrollView tempScrollView = EkAskListDataSourceMgr.Get.gameObject.GetComponent<EkAskDetailScrollView>();
      tempScrollView.refreshListView();
    }
  }

  public void processDashang()
  {
    ItemData tempData = EkAskDetailDataSourceMgr.Get.currentData;
    // This is the same object currentData holds, and the callbacks below capture it, so the Status
    // set on success is what reset later reads.
    ek_system_lesson_ask ekAsk = tempData.mData as ek_system_lesson_ask;
    // Status 1 is sent; the shared question object keeps it only once the server has taken the
    // reward, as reset() treats Status 1 as settled and then hides both buttons.
    int status = ekAsk.Status;
    ekAsk.Status = 1;
      
    List<ek_system_lesson_ask> tempAskList = new List<ek_system_lesson_ask>();
    tempAskList.Add(ekAsk);
    // Both payloads are one-element JSON arrays, built now so the delayed post sends the values as
    // they are at this moment.
    string pushask = JsonUtil.ToJson<ek_system_lesson_ask>(tempAskList);
    ekAsk.Status = status;
      
    List<ek_system_lesson_answer> tempAnswerList = new List<ek_system_lesson_answer>();
    tempAnswerList.Add(EkAskDetailDataSourceMgr.Get.selectAnswer);
    string pushanswer = JsonUtil.ToJson<ek_system_lesson_answer>(tempAnswerList);
      
    LoadingJobData resultJob = new LoadingJobData(string.Empty);
    resultJob.PutExtra("message", "请稍等...");
    // The post is made from the loading job's finished callback rather than here.
    resultJob.finishedDelegate = delegate (List<object> obj, LoadingJobController job) 
    {
      List<string> tempURL = new List<string>();
      tempURL.Add(EkInitManager.Instance.BaseServerUrl);
      tempURL.Add("ask");
      tempURL.Add("putlessondashang");

      Dictionary<string, string> args = new Dictionary<string, string>();
      args.Add("lessonask", pushask);
      args.Add("lessonanswer", pushanswer);

      Dictionary<string, string> headers = new Dictionary<string, string>();
      headers.Add("Content-Type", "application/json");

      string url = Http.CreateURL(tempURL, null, null);

      HttpData httpData = new HttpData(url);
      httpData.headers = headers;
      httpData.datas = args;
      httpData.popUp = false;

      httpData.finishedDelegate = delegate (UnityEngine.Networking.UnityWebRequest www) 
      {
        // Close runs before every branch, so each outcome first closes and then opens its own fade
        // message.
        SceneManager.Instance.Close(null);
        // A null request is reported as a timeout and an error flag as a connection failure;
        // neither changes the question.
        if (www == null)
        {
          LoadingJobData jobData = new LoadingJobData(string.Empty);
          jobData.dialogType = DialogType.FadeInOrOut;
          jobData.PutExtra("message", "连接服务器超时！");
          SceneManager.Instance.LoadingJob(jobData, null, null);
          return;
        }
        
        if(www.isError)
        {
          LoadingJobData jobData = new LoadingJobData(string.Empty);
          jobData.dialogType = DialogType.FadeInOrOut;
          jobData.PutExtra("message", "连接服务器失败！");
          SceneManager.Instance.LoadingJob(jobData, null, null);
          return;
        }
        Debug.Log(www.downloadHandler.text);
        IDictionary data = JsonUtil.FromJson(www.downloadHandler.text);
        // Only a success value parsing to true settles the question; false shows the
        // request-failed message and leaves Status and the buttons as they were.
        if (Boolean.Parse(data["success"].ToString()))
        {
          ekAsk.Status = 1;
          gifButton.gameObject.SetActive(false);
          editButton.gameObject.SetActive(false);
        
          EkAskDetailScrollView tempScrollView = EkAskListDataSourceMgr.Get.gameObject.GetComponent<EkAskDetailScrollView>();
          tempScrollView.refreshListView();
          
          EkAskListScrollView tempListView = EkAskListDataSourceMgr.Get.gameObject.GetComponent<EkAskListScrollView>();
          tempListView.refreshListView();
          
          LoadingJobData jobData = new LoadingJobData(string.Empty);
          jobData.dialogType = DialogType.FadeInOrOut;
          jobData.PutExtra("message", "打赏成功！");
          SceneManager.Instance.LoadingJob(jobData, null, null);
        }
        else
        {
          LoadingJobData jobData = new LoadingJobData(string.Empty);
          jobData.dialogType = DialogType.FadeInOrOut;
          jobData.PutExtra("message", "请求失败！");
          SceneManager.Instance.LoadingJob(jobData, null, null);        
        }
      };

      HttpManager.Instance.Post(httpData, null);
    };
    SceneManager.Instance.LoadingJob(resultJob, null, null);
  }

  public bool checkSelect()
  {
    // Takes the first answer in list order with Iscorrect equal to 1, e.g. flags 0, 1, 1 pick the
    // second answer; with none, selectAnswer keeps its earlier value, which gifButtonClick set to
    // null.
    bool isSelect = false;
    
    ItemData tempData = EkAskDetailDataSourceMgr.Get.currentData;
      
    if(tempData.mLessonAnswer != null)
    {
      List<ek_system_lesson_answer> answerList = tempData.mLessonAnswer as List<ek_system_lesson_answer>;
      for(int i=0;i<answerList.Count;i++)
      {
        ek_system_lesson_answer tempAnswer = answerList[i];
        
        if(tempAnswer.Iscorrect == 1)
        {
          isSelect = true;
          EkAskDetailDataSourceMgr.Get.selectAnswer = tempAnswer;
          break;
        }
      }
    }
    
    return isSelect;
  }
  
  public void editButtonClick()
  {
    // A user counts as logged in only when phone differs from the default "0" and usercode or
    // userpassword does too; e.g. phone set but both others at "0" still shows the not-logged-in
    // dialog.
    bool existsUser = false;
    if(Register.GetString("phone", "0") != "0")
    {
      if(Register.GetString("usercode", "0") != "0" || Register.GetString("userpassword", "0") != "0")
      {
        existsUser = true;
      }
    }
    
    if(!existsUser)
    {
      LoadingJobData tempData = new LoadingJobData(string.Empty);
      tempData.dialogType = DialogType.Yes;
      tempData.PutExtra("message", "您尚未登录账号！");
      SceneManager.Instance.LoadingJob(tempData, null, null);
      return;
    }
    
    // type comes from reset: 2 for the viewer's own question opens the new-question box in edit
    // mode with isOwn passed on, and any other value opens the answer box.
    if(type == 2)
    {
      EkAskNewBox tempBox = EkAskListDataSourceMgr.Get.gameObject.GetComponent<EkAskNewBox>();
      tempBox.isOwn = isOwn;
      tempBox.itemData = EkAskDetailDataSourceMgr.Get.currentData;
      tempBox.type = 2;
      tempBox.showAskNewBox();
    }
    else
    {
      EkAskAnswerBox tempBox = EkAskListDataSourceMgr.Get.gameObject.GetComponent<EkAskAnswerBox>();
      tempBox.itemData = EkAskDetailDataSourceMgr.Get.currentData;
      tempBox.showAnswerBox();
    }
  }
  
  void Start()
  {
    Debug.Log("EkSetAboutBox Start");
    
    askdetailBox.SetActive(true);
  }

  private void reset()
  {
    ItemData tempData = EkAskDetailDataSourceMgr.Get.currentData;
      
    // Defaults first: a blue, enabled reward button, both buttons hidden, and type 1 with the
    // answer label; the checks below only switch things on or grey them out.
    gifText.color = EkLessonExtraConstant.BLUE_COLOR;
    // Each question opens out of reward mode, also after a reward on the one before.
    gifText.text = "打赏";
    EkAskDetailDataSourceMgr.Get.isDashang = false;
    gifButton.interactable = true;
    gifButton.gameObject.SetActive(false);
    editButton.gameObject.SetActive(false);
    type = 1;
    editText.text = "解答";
      
    if(tempData != null)
    {
      ek_system_lesson_ask ask = tempData.mData as ek_system_lesson_ask;
      // For the viewer's own question the edit button edits it; with no answer list the reward
      // button can still show, but grey and disabled.
      if(ask.Userid == EkInitManager.Instance.UserActivity.Userid)
      {
        if(tempData.mLessonAnswer == null)
        {
          gifText.color = EkLessonExtraConstant.GRAY_COLOR_204;
          gifButton.interactable = false;
        }
        type = 2;
        editText.text = "编辑问答";
        if(ask.Status != 1)
        {
          gifButton.gameObject.SetActive(true);
        }
      }
      

      // Any question not at Status 1 shows the edit button, so another user's open question offers
      // answering while a settled one shows neither button; a null currentData leaves both hidden.
      if(ask.Status != 1)
      {
        editButton.gameObject.SetActive(true);
      }
    }
  }
  
  public void showAskDetailBox()
  {
    Debug.Log("showRootCategoryBox");
    reset();
    StartCoroutine (MoveIn(askdetailBox, 0.0f));
  }

  public void hiddenAskDetailBox()
  {
    StartCoroutine(MoveOut(askdetailBox));
  }
  
  private IEnumerator MoveIn(GameObject box, float time)
  {
    yield return new WaitForSeconds(time);
    
    GEAnim anim = box.GetComponent<GEAnim>();
    anim.Reset();
    anim.MoveIn(eGUIMove.SelfAndChildren);
  }

  private IEnumerator MoveOut(GameObject box)
  {
    yield return null;
    
    GEAnim anim = box.GetComponent<GEAnim>();
    // AnimDone is assigned, replacing any earlier handler, before MoveOut starts, so FinishDone
    // runs after this slide-out.
    anim.AnimDone = delegate ()
    {
      if (FinishDone != null)
      {
        FinishDone.Invoke();
      }

    };
    anim.MoveOut(eGUIMove.SelfAndChildren);
  }
}
