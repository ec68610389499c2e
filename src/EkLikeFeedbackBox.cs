/*
 * Shows a panel with like and unlike buttons for the lesson in itemData. Like builds one
 * ek_lesson_feedback with fixed text naming the lesson and random star scores, then opens a
 * waiting job. Inside that job's finishedDelegate it posts the record to
 * lesson/updatelessonstatistic. Success shows thanks and then slides the panel out, which raises
 * FinishDone. Unlike hands over to the EkSystemReviewFeedbackBox on the same GameObject and hides
 * this panel once the review panel has moved in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElroLin;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class EkLikeFeedbackBox : MonoBehaviour
{
	public delegate void FinishDelegate();
	[SerializeField] private GameObject likefeedbackBox;

    /// <summary>
    /// Public and never assigned here; likeButtonClick casts its mLesson and mUserLesson, so it
    /// must be set before the like button is pressed.
    /// </summary>
    public ItemData itemData;
    public Button likeButton;
    public Button unlikeButton;    

    private FinishDelegate mFinishDone;
	public FinishDelegate FinishDone
	{
		get { return mFinishDone; }
		set { mFinishDone = value; }
	}

    void Awake () 
	{	

		likeButton.onClick.AddListener(() =>
		{
            likeButtonClick();
		});

		unlikeButton.onClick.AddListener(() =>
		{
            unlikeButtonClick();
		});

    }

    private void likeButtonClick(){

        // Both casts use "as", so the two records must really be ek_system_lesson and
        // ek_user_lesson for the fields below to be read.
        var lesson = itemData.mLesson as EvroRo.ek_system_lesson;

        var userLesson = itemData.mUserLesson as EvroRo.ek_user_lesson;

        List<EvroRo.ek_lesson_feedback> list = new List<EvroRo.ek_lesson_feedback>();

        EvroRo.ek_lesson_feedback feedback = new EvroRo.ek_lesson_feedback();

        feedback.Userid = userLesson.Userid;
        feedback.Lessonid = userLesson.Lessonid;

        feedback.Content = "很喜欢七彩课APP！["+lesson.Title+"]";

        // The integer Random.Range excludes its upper bound, so Star is 4 or 5 and Star1 to Star4
        // are each 3, 4 or 5.
        feedback.Star = UnityEngine.Random.Range(4, 6);

        feedback.Star1 = UnityEngine.Random.Range(3, 6);

        feedback.Star2 = UnityEngine.Random.Range(3, 6);

        feedback.Star3 = UnityEngine.Random.Range(3, 6);

        feedback.Star4 = UnityEngine.Random.Range(3, 6);
        
        
        // Tick counts of DateTime.Now, read twice, so the two values can differ slightly.
        feedback.Builddate = DateTime.Now.Ticks.ToString();
        feedback.Clientdate = DateTime.Now.Ticks.ToString();


        list.Add(feedback);

        string feedbackstr = JsonUtil.ToJson(list);

        LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
        loadingJobData.PutExtra("message", "请稍等...");
        // The request is built and posted only when the waiting job runs this delegate; the
        // response handler below then closes that job.
        loadingJobData.finishedDelegate = ((LoadingObjs,loading) =>
        {

            

            List<string> urls = new List<string>();
            urls.Add(EkInitManager.Instance.BaseServerUrl);
            urls.Add("lesson");
            urls.Add("updatelessonstatistic");

            Dictionary<string, string> datas = new Dictionary<string, string>();
            // The lesson id and the row name "rate5" go along with the JSON array holding the
            // single feedback record.
            datas.Add("lessonid", lesson.Lessonid.ToString());
            datas.Add("rowname", "rate5");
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

            // Closes the waiting job before any result message, whatever the outcome.
            SceneManager.Instance.Close(null);

                if (www == null)
                {   
                    LoadingJobData l = new LoadingJobData(string.Empty);
                    l.dialogType = DialogType.FadeInOrOut;
                    l.PutExtra("message", "连接服务器失败！");
                    SceneManager.Instance.LoadingJob(l, null, null);
                }
                else  if (www.isError){
                    
                    LoadingJobData l = new LoadingJobData(string.Empty);
                    l.dialogType = DialogType.FadeInOrOut;
                    l.PutExtra("message", "连接服务器超时！");
                    SceneManager.Instance.LoadingJob(l, null, null);
                                
                }else
                {
                    Debug.Log(www.downloadHandler.text);

                    IDictionary jsn = JsonUtil.FromJson(www.downloadHandler.text);
                    if(bool.Parse(jsn["success"].ToString())){

                        LoadingJobData l = new LoadingJobData(string.Empty);
                        l.dialogType = DialogType.FadeInOrOut;
                        l.PutExtra("message", "感谢您的评价");
                        // The panel slides out only when the thank-you job completes; the failure
                        // messages leave it open.
                        SceneManager.Instance.LoadingJob(l, null, disabled =>{

                        hiddenLikeFeedbackBox();

                        });

                    }else{

                        LoadingJobData l = new LoadingJobData(string.Empty);
                        l.dialogType = DialogType.FadeInOrOut;
                        l.PutExtra("message", "评价失败!");
                        SceneManager.Instance.LoadingJob(l, null, null);
                    }
                }

            });

            HttpManager.Instance.Post(httpsData, null);

           

        });

        SceneManager.Instance.LoadingJob(loadingJobData, null, null);

    }

    private void unlikeButtonClick(){
        // Requires an EkSystemReviewFeedbackBox on this same GameObject. Its StartDone is replaced
        // on each click, so this panel hides after the review panel has finished moving in.
        var reviewBox = gameObject.GetComponent<EkSystemReviewFeedbackBox>();

        reviewBox.StartDone = () =>
		{
            hiddenLikeFeedbackBox();
		};

        reviewBox.showReviewBox();
    }

	void Start()
	{
		Debug.Log("EkSetAboutBox Start");

		// Activated once at start; after that, visibility changes only through the GEAnim moves
		// below.
		likefeedbackBox.SetActive(true);
	}

	public void showLikeFeedbackBox()
	{
		Debug.Log("showRootCategoryBox");

		StartCoroutine(MoveIn(likefeedbackBox,0.0f));
	}

	public void hiddenLikeFeedbackBox()
	{
		StartCoroutine(MoveOut(likefeedbackBox));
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
        // Waits one frame, then sets AnimDone before moving out, so FinishDone runs once the
        // slide-out finishes.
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



}
