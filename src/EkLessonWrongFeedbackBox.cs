/*
 * Shows a panel where the user picks a feedback type and writes a report about the current lesson
 * item, then sends it. On submit, empty text is refused with a dialog. Otherwise a waiting job
 * opens, and a screenshot at EkAndroidManager.Instance.filepath, if there is one, is uploaded
 * first; the downloader's status callback moves on to processFinish once the upload is over.
 * processFinish builds one record from EkLessonManager's current book item plus bookdata and
 * selectIndex and posts it as JSON. On success it records an assignment and slides the panel out,
 * which raises FinishDone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using ElroLin;
using DG.Tweening;

public class EkLessonWrongFeedbackBox : MonoBehaviour
{
	public delegate void FinishDelegate();

	/// <summary>
	/// Panel that GEAnim slides in and out; Start makes it active once, and after that it is shown
	/// and hidden only by those moves.
	/// </summary>
	public GameObject wrongBox;
	/// <summary>
	/// Must carry an EkLessonFeedbackItemBox, which supplies the submit button, the type buttons
	/// and the text field that every handler here reads.
	/// </summary>
	public GameObject content;

    /// <summary>
    /// Public and never assigned here, so the caller must set it before submit: the tool path and
    /// skill 1001 copy its word, photo, sound and meaning, and skills 1005 and 1028 cast its
    /// mTestData to an exam record.
    /// </summary>
    public BookData bookdata;
    /// <summary>
    /// Number of the chosen type, counted from 1 as Awake assigns them; the default 0 means nothing
    /// was picked and is reported as type 0.
    /// </summary>
    public int selectIndex;
    /// <summary>
    /// Type button currently shown as selected, or null before the first pick.
    /// </summary>
    public GameObject selectObject;

    private FinishDelegate mFinishDone;
	/// <summary>
	/// Called from the slide-out animation's completion handler, after the panel has moved out.
	/// </summary>
	public FinishDelegate FinishDone
	{
		get { return mFinishDone; }
		set { mFinishDone = value; }
	}

    /// <summary>
    /// Type items are numbered i+1, so with four buttons the first is 1 and the last is 4, which is
    /// the range getFeedbackType passes through.
    /// </summary>
    void Awake () 
	{
        var feedbackBox = content.GetComponent<EkLessonFeedbackItemBox>();

		feedbackBox.submitButton.onClick.AddListener(() =>
		{
            submitButtonClick();
		});

        for(int i=0;i<feedbackBox.typeList.Count;i++){

        	var typeObject = feedbackBox.typeList[i];

            var typeItem = typeObject.GetComponent<EkLessonFeedbackTypeItem>();
            typeItem.typeIndex = i+1;

            var typeButton = typeObject.GetComponent<Button>();

            // typeObject is declared inside the loop body, so each lambda captures its own button
            // object rather than the last one.
            typeButton.onClick.AddListener(() =>
            {
            	typeButtonClick(typeObject);
            });

        }


    }

    /// <summary>
    /// IsNullOrEmpty lets text made only of spaces through; only a truly empty field shows the
    /// "Yes" dialog and stops.
    /// </summary>
    private void  submitButtonClick(){
        var feedbackBox = content.GetComponent<EkLessonFeedbackItemBox>();
        if(string.IsNullOrEmpty(feedbackBox.contentInputField.text)){
            LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
            loadingJobData.dialogType = DialogType.Yes;
            loadingJobData.PutExtra("title", "温馨提示");
            loadingJobData.PutExtra("message", "内容不能为空！");
            SceneManager.Instance.LoadingJob(loadingJobData, null, null);
            return;
        }

        //先上传照片
        //再提交
        EkDownloaderManager.Instance.reset();

		// Plain assignment replaces whatever handler the downloader held, so only this panel's
		// callback reacts to the coming upload statuses.
		EkDownloaderManager.Instance.aEvent = CallbackUploadAndDownloader;
		processUploadPhoto();

    }

    /// <summary>
    /// The waiting job opened here stays up until processFinish's response handler or an
    /// UploadError closes it with SceneManager.Close.
    /// </summary>
    public void processUploadPhoto(){

        LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
        loadingJobData.PutExtra("message", "请稍等...");

        SceneManager.Instance.LoadingJob(loadingJobData, null, null);


        // Reports UploadStart to the callback directly; that branch does nothing, so this call has
        // no visible effect.
        CallbackUploadAndDownloader(UploadAndDownloadStatus.UploadStart);

		string url = EkInitManager.Instance.BaseServerFeedbackUploadUrl;

        // With a screenshot path, processFinish runs later when the downloader reports UploadOver;
        // without one, the report is sent at once with no Screenshot field.
        if(!string.IsNullOrEmpty(EkAndroidManager.Instance.filepath)){

			EkDownloaderManager.Instance.uploadFile2(url,"feedback",EkAndroidManager.Instance.filepath);

        }else{
            processFinish();
        }
        
        
    }

    /// <summary>
    /// The single record is wrapped in a one-element list, so the JSON sent under the "feedback"
    /// key is an array.
    /// </summary>
    public void processFinish(){

        var feedback = processFeedbackData();

        var feedbackList = new List<EvroRo.ek_lesson_wrong_feedback>();
        feedbackList.Add(feedback);

        string feedbackstr = JsonUtil.ToJson(feedbackList);            


        // Http.CreateURL joins the base server URL with "app" and "putlessonwrongfeedback" into
        // the request address.
        List<string> urls = new List<string>();
        urls.Add(EkInitManager.Instance.BaseServerUrl);
        urls.Add("app");
        urls.Add("putlessonwrongfeedback");

        Dictionary<string, string> datas = new Dictionary<string, string>();
        datas.Add("feedback", feedbackstr);

        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("Content-Type", "application/json");

        string uri = Http.CreateURL(urls, null,null);
        HttpData httpsData = new HttpData(uri);
        httpsData.headers = headers;
        httpsData.datas = datas;
        httpsData.popUp = false;
        httpsData.finishedDelegate = (www =>
        {

        // Runs first in every outcome, so the waiting job is closed before any result dialog
        // appears.
        SceneManager.Instance.Close(null);

            // A null response gets the connection-failed message, and an isError response gets the
            // timeout message; both leave the panel open so the user can try again.
            if (www == null)
            {	
                LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
                loadingJobData.dialogType = DialogType.FadeInOrOut;
                loadingJobData.PutExtra("message", "连接服务器失败！");
                SceneManager.Instance.LoadingJob(loadingJobData, null, null);
            }
            else  if (www.isError){
            	
                LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
                loadingJobData.dialogType = DialogType.FadeInOrOut;
                loadingJobData.PutExtra("message", "连接服务器超时！");
                SceneManager.Instance.LoadingJob(loadingJobData, null, null);
                            
            }else
            {
                Debug.Log(www.downloadHandler.text);

                IDictionary jsn = JsonUtil.FromJson(www.downloadHandler.text);
                // Expects the reply to hold a "success" entry whose text bool.Parse accepts, such
                // as "True" or "false".
                if(bool.Parse(jsn["success"].ToString())){

                    // Runs only on success, before the thank-you dialog opens.
                    EkInitManager.Instance.processAssignment(0,EkLessonExtraConstant.formatDate2(),"1005");

                    LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
                    loadingJobData.dialogType = DialogType.Yes;
                    loadingJobData.PutExtra("title", "温馨提示");
                    loadingJobData.PutExtra("message", "感谢您的认真反馈，您的意见对提高课程资源的质量非常重要！您也将有机会获得学习大礼包哦！");
                    // The third argument is the job's completion handler, so the panel slides out
                    // when that dialog finishes, not while it is still shown.
                    SceneManager.Instance.LoadingJob(loadingJobData, null, disabled =>{

                    hiddenLessonWrongBox();

                    });


                }else{

                    LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
                    loadingJobData.dialogType = DialogType.FadeInOrOut;
                    loadingJobData.PutExtra("message", "提交课程反馈失败!");
                    SceneManager.Instance.LoadingJob(loadingJobData, null, null);
                }


            }


        });

        HttpManager.Instance.Post(httpsData, null);

        



    }



    /// <summary>
    /// Tool items take the user id from Register (defaulting to "0") and use the tool id as
    /// Skillid. Lesson items take ids from the user-lesson records and fill the subject fields
    /// according to the lesson skill id. Any other skill id leaves those fields unset.
    /// </summary>
    public EvroRo.ek_lesson_wrong_feedback processFeedbackData(){



        var feedbackBox = content.GetComponent<EkLessonFeedbackItemBox>();

        var commonData = EkLessonManager.Instance.bookItemData;
        var inSystemLesson = commonData.mLesson as EvroRo.ek_system_lesson;

        EvroRo.ek_lesson_wrong_feedback feedback = new EvroRo.ek_lesson_wrong_feedback();


            if(commonData.isTool){

                var systemTool = commonData.mData as EvroRo.ek_system_tool;


                feedback.Userid = int.Parse(Register.GetString("userid","0"));
                feedback.Lessonid = inSystemLesson.Lessonid;
                feedback.Skillid = systemTool.Toolid;
                feedback.Subjectid = bookdata.mWordId;
                feedback.Title = bookdata.mWord;
                feedback.Photo = bookdata.mPhotoName;
                feedback.Info = bookdata.mMP3Name; 
                feedback.Extratitle = bookdata.mMean;                  

            }else{

                var userlesson = commonData.mUserLesson as EvroRo.ek_user_lesson;
                var lessonSkill = commonData.mLessonSkill as EvroRo.ek_lesson_skill;
                var userlessonSkill = commonData.mUserLessonSkill as EvroRo.ek_user_lesson_skill;

                feedback.Userid = userlesson.Userid;
                feedback.Lessonid = userlesson.Lessonid;
                feedback.Skillid = userlessonSkill.Skillid;

                switch(lessonSkill.Skillid){
                case 1005:
                case 1028:
                // Skills 1005 and 1028 copy an exam record. For example, Type 2, Position 3,
                // Useranswer "A" and Rightanswer "B" give Info "2|3|A|B".
                var examData = bookdata.mTestData as EvroRo.ek_user_lesson_examcontent_records;
                feedback.Subjectid = examData.Examid;
                feedback.Title = examData.Title;
                feedback.Options = examData.Options;
                feedback.Info = examData.Type + "|" +  examData.Position + "|" + examData.Useranswer + "|" +  examData.Rightanswer;
                break;
                case 1001:
                var category = commonData.mLessonCategory as EvroRo.ek_book_category;
                feedback.Cateid = category.Categoryid;
                feedback.Subjectid = bookdata.mWordId;
                feedback.Title = bookdata.mWord;
                feedback.Photo = bookdata.mPhotoName;
                feedback.Info = bookdata.mMP3Name;    
                feedback.Extratitle = bookdata.mMean;                 
                break;
                }


            }   

		    // Keeps only the text after the last '/', so "/sdcard/shots/a.png" gives "a.png"; a
		    // path with no '/' is kept whole.
		    if(!string.IsNullOrEmpty(EkAndroidManager.Instance.filepath)){
                var parts = EkAndroidManager.Instance.filepath.Split('/');
                feedback.Screenshot = parts[parts.Length-1];
            }

            feedback.Type = getFeedbackType(selectIndex);
            feedback.Content = feedbackBox.contentInputField.text;

            // Ticks count 100-nanosecond steps since 0001-01-01 and are sent as decimal text;
            // DateTime.Now is read twice, so the two fields can differ by a few ticks.
            feedback.Builddate = DateTime.Now.Ticks.ToString();
            feedback.Clientdate = DateTime.Now.Ticks.ToString();

            return feedback;





    }



    /// <summary>
    /// A second click on the type already chosen returns early. Otherwise every type is reset to
    /// the unselected look, and the first item whose typeIndex matches is marked selected and
    /// stored in selectObject and selectIndex.
    /// </summary>
    private void typeButtonClick(GameObject sender)
    {
        var feedbackBox = content.GetComponent<EkLessonFeedbackItemBox>();

		var item = sender.GetComponent<EkLessonFeedbackTypeItem>();

		if(selectIndex == item.typeIndex){
			return;
		}

		if(selectObject != null){
			var selectItem = selectObject.GetComponent<EkLessonFeedbackTypeItem>();
			selectItem.unselect.SetActive(true);
			selectItem.select.SetActive(false);
		}

        for(int i=0;i<feedbackBox.typeList.Count;i++){

        	var typeObject = feedbackBox.typeList[i];

            var typeItem = typeObject.GetComponent<EkLessonFeedbackTypeItem>();

            typeItem.unselect.SetActive(true);
			typeItem.select.SetActive(false);

            if(typeItem.typeIndex == item.typeIndex){
            	typeItem.unselect.SetActive(false);
				typeItem.select.SetActive(true);
				selectObject = sender;
				selectIndex = item.typeIndex;
				break;
            }

        }

    }

    /// <summary>
    /// Values 1 to 8 come back unchanged and anything else becomes 0. For example, 3 gives 3, while
    /// 9 or an unset 0 gives 0.
    /// </summary>
    private int getFeedbackType(int index){
        var type = 0;
        switch (index)
        {
            case 1:
                type = 1;
                break;
            case 2:
                type = 2;
                break;
            case 3:
                type = 3;
                break;
            case 4:
                type = 4;
                break;
            case 5:
                type = 5;
                break;
            case 6:
                type = 6;
                break;
            case 7:
                type = 7;
                break;
            case 8:
                type = 8;
                break;
            default:
                type = 0;
                break;
        }
        return type;
    }


	void Start()
	{
		Debug.Log("EkLessonWrongBox Start");

		wrongBox.SetActive(true);
	}

	public void showLessonWrongBox()
	{
		Debug.Log("showRootCategoryBox");

		// GEAnim is reset before each move in, so the panel starts the slide from its initial
		// position every time.
		StartCoroutine(MoveIn(wrongBox,0.0f));
	}

	public void hiddenLessonWrongBox()
	{
		StartCoroutine(MoveOut(wrongBox));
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
        // Waits one frame, then sets AnimDone before starting the move, so FinishDone fires once
        // the slide-out ends; each call replaces the previous AnimDone handler.
        yield return null;

        GEAnim anim = box.GetComponent<GEAnim>();

        anim.AnimDone = () =>
        {
            if (FinishDone != null)
            {
                FinishDone();
            }
        };

		anim.MoveOut(eGUIMove.SelfAndChildren);


    }

    /// <summary>
    /// Only UploadOver continues to processFinish. UploadError closes the "please wait" job and
    /// says so, leaving the form to be sent again. Every other status is ignored here.
    /// </summary>
    private void CallbackUploadAndDownloader(UploadAndDownloadStatus initStatus) {
		if(initStatus == UploadAndDownloadStatus.DownloadStart){
		}else if(initStatus == UploadAndDownloadStatus.UploadStart){
		}else if(initStatus == UploadAndDownloadStatus.DownloadError){
		}else if(initStatus == UploadAndDownloadStatus.UploadError){

			// Closes the waiting job before the failure prompt; nothing is posted, and the filled
			// form stays as it was.
			SceneManager.Instance.Close(null);
			EkDialogManager.Instance.showDialogPromptBox("连接服务器失败！");

		}else if(initStatus == UploadAndDownloadStatus.Downloading){
		}else if(initStatus == UploadAndDownloadStatus.Uploading){
		}else if(initStatus == UploadAndDownloadStatus.DownloadOver){
		}else if(initStatus == UploadAndDownloadStatus.UploadOver){

			processFinish();

		}else if(initStatus == UploadAndDownloadStatus.DownloadSaved){
		}
	}


}
