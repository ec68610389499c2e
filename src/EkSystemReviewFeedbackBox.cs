/*
 * Shows a review panel with a row of stars and a text field. Awake hooks each star through
 * ClickEventListener and wires the submit button. OnEnable and OnDisable attach and remove a text
 * listener that switches the submit button on and off. showReviewBox clears the stars and text,
 * slides the panel in and calls StartDone when the move ends. Submit refuses empty text, then
 * posts the user id, star count, review and a tick stamp to app/appreview from a waiting job;
 * success shows a dialog and then slides out, raising FinishDone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElroLin;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class EkSystemReviewFeedbackBox : MonoBehaviour
{
	public delegate void FinishDelegate();

	[SerializeField] private GameObject reviewBox;

	/// <summary>
	/// Number of lit stars, from 0 up to the length of starList; it is sent as "star" on submit.
	/// </summary>
	public int mStarCount;

	private FinishDelegate mStartDone;
	/// <summary>
	/// Runs when the slide-in animation completes. EkLikeFeedbackBox sets it so that it hides
	/// itself at that point.
	/// </summary>
	public FinishDelegate StartDone
	{
		get { return mStartDone; }
		set { mStartDone = value; }
	}

	private FinishDelegate mFinishDone;
	public FinishDelegate FinishDone
	{
		get { return mFinishDone; }
		set { mFinishDone = value; }
	}

    void Awake () 
	{

        var setItemBox = reviewBox.GetComponent<EkSetItemBox>();

        for(int i =0;i<setItemBox.starList.Count;i++){

			 // A for loop's variable is shared across iterations, so the index is copied first;
			 // otherwise every star would report the final value of i.
			 int index = i;

            ClickEventListener.Get(setItemBox.starList[i].gameObject).SetClickEventHandler((GameObject obj) =>
            {
				starButtonClick(index);
            });
        }

		setItemBox.submitButton.onClick.AddListener(() =>
		{
            submitButtonClick();
		});

    }

    void OnEnable(){


        var setItemBox = reviewBox.GetComponent<EkSetItemBox>();

        // Added on every enable and cleared in OnDisable, so the listener is never attached twice.
        setItemBox.contentInputField.onValueChanged.AddListener(contentOnValueChanged);


    }

    void OnDisable() {

        var setItemBox = reviewBox.GetComponent<EkSetItemBox>();
        // RemoveAllListeners drops every runtime listener on this field, not only
        // contentOnValueChanged.
        setItemBox.contentInputField.onValueChanged.RemoveAllListeners();
    }

    /// <summary>
    /// Clears the stars and the text on each show. While the OnEnable listener is attached,
    /// clearing the text goes through onValueChanged and turns the submit button off.
    /// </summary>
    private void reset(){

        var setItemBox = reviewBox.GetComponent<EkSetItemBox>();
        
        mStarCount = 0;
        SetStarCount(mStarCount);

        setItemBox.contentInputField.text = string.Empty;

    }

	void Start()
	{
		Debug.Log("EkSetReviewBox Start");

		reviewBox.SetActive(true);
	}

	public void showReviewBox()
	{
		Debug.Log("showRootCategoryBox");
		

        reset();

		StartCoroutine(MoveIn(reviewBox,0.0f));
	}

	public void hiddenReviewBox()
	{
		StartCoroutine(MoveOut(reviewBox));
	}



	private IEnumerator MoveIn(GameObject box, float time)
	{
        yield return new WaitForSeconds(time);

        GEAnim anim = box.GetComponent<GEAnim>();
        anim.Reset();

        // AnimDone is reassigned on every move, so a move in reports to StartDone and a move out
        // reports to FinishDone.
        anim.AnimDone = () =>
        {
            if (StartDone != null)
            {
                StartDone();
            }
        };


        anim.MoveIn(eGUIMove.SelfAndChildren);
    }

	private IEnumerator MoveOut(GameObject box)
    {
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
	/// A tap lights the stars up to and including the one tapped. For example, index 2 gives 3
	/// stars, and tapping the first star while exactly one is lit turns all stars off.
	/// </summary>
	public void starButtonClick(int index)
	{
		if(index == 0 && mStarCount == 1){
			mStarCount = 0;
		}else{
				mStarCount = index + 1;
		}

		
		SetStarCount(mStarCount);
	}

	/// <summary>
	/// count must lie between 0 and starList.Count. For example, 3 with five stars paints stars 0
	/// to 2 red and stars 3 and 4 gray.
	/// </summary>
	public void SetStarCount(int count)
	{
		var setItemBox = reviewBox.GetComponent<EkSetItemBox>();
        for (int i = 0; i < count; i++)
        {
            setItemBox.starList[i].color = EkLessonExtraConstant.REVIEW_RED_COLOR;
        }

        for (int j = count; j < setItemBox.starList.Count; j++)
        {
            setItemBox.starList[j].color = EkLessonExtraConstant.REVIEW_GRAY_COLOR;
        }
	}

	public void submitButtonClick(){

        var setItemBox = reviewBox.GetComponent<EkSetItemBox>();

        // Only a truly empty field is refused here; text made of spaces passes, and a 0-star
        // review can be sent.
        if(string.IsNullOrEmpty(setItemBox.contentInputField.text)){

                LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
                loadingJobData.dialogType = DialogType.FadeInOrOut;
                loadingJobData.PutExtra("message", "内容不能为空！");
                SceneManager.Instance.LoadingJob(loadingJobData, null, null);

                return;
        }

        LoadingJobData loadingJobData1 = new LoadingJobData(string.Empty);
        loadingJobData1.PutExtra("message", "请稍等...");
        // Star count and text are read when the waiting job runs this delegate, not when the
        // button was pressed.
        loadingJobData1.finishedDelegate = ((LoadingObjs,loading) =>
        {

            string date;

            date = DateTime.Now.Ticks.ToString();

            List<string> urls = new List<string>();
            urls.Add(EkInitManager.Instance.BaseServerUrl);
            urls.Add("app");
            urls.Add("appreview");

            Dictionary<string, string> datas = new Dictionary<string, string>();
            // Falls back to "0" when Register holds no user id.
            datas.Add("userid", Register.GetString("userid","0"));
            datas.Add("star", mStarCount.ToString());
            datas.Add("review", setItemBox.contentInputField.text);
            datas.Add("date", date);

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");

            string uri = Http.CreateURL(urls, null,null);
            HttpData httpsData = new HttpData(uri);
            httpsData.headers = headers;
            httpsData.datas = datas;
            httpsData.popUp = false;
            httpsData.finishedDelegate = (www =>
            {

            // Closes the waiting job in every outcome. In this class a null response shows the
            // timeout text and isError shows the failure text.
            SceneManager.Instance.Close(null);

                if (www == null)
                {   
                    LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
                    loadingJobData.dialogType = DialogType.FadeInOrOut;
                    loadingJobData.PutExtra("message", "连接服务器超时！");
                    SceneManager.Instance.LoadingJob(loadingJobData, null, null);
                }
                else  if (www.isError){
                    
                    LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
                    loadingJobData.dialogType = DialogType.FadeInOrOut;
                    loadingJobData.PutExtra("message", "连接服务器失败！");
                    SceneManager.Instance.LoadingJob(loadingJobData, null, null);
                                
                }else
                {
                    Debug.Log(www.downloadHandler.text);

                    IDictionary jsn = JsonUtil.FromJson(www.downloadHandler.text);
                    if(bool.Parse(jsn["success"].ToString())){

                        LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
                        loadingJobData.dialogType = DialogType.Yes;
                        loadingJobData.PutExtra("message", "提交成功！感谢您的反馈！");
                        // The panel slides out only after the success dialog's job completes;
                        // failure messages leave the review open for another try.
                        SceneManager.Instance.LoadingJob(loadingJobData, null, disabled =>{

                        hiddenReviewBox();

                        });

                    }else{

                        LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
                        loadingJobData.dialogType = DialogType.FadeInOrOut;
                        loadingJobData.PutExtra("message", "提交失败！");
                        SceneManager.Instance.LoadingJob(loadingJobData, null, null);

                    }

                }
            });

            HttpManager.Instance.Post(httpsData, null);

        });

        SceneManager.Instance.LoadingJob(loadingJobData1, null, null);


    }

    /// <summary>
    /// Reads the field itself rather than str, and sets interactable only when its state must
    /// change: empty text disables submit, any text enables it.
    /// </summary>
    private void contentOnValueChanged(string str)
    {
        var setItemBox = reviewBox.GetComponent<EkSetItemBox>();

        if (!string.IsNullOrEmpty(setItemBox.contentInputField.text))
        {
            if (!setItemBox.submitButton.interactable)
                setItemBox.submitButton.interactable = true;
        }
        else
        {
            if (setItemBox.submitButton.interactable)
                setItemBox.submitButton.interactable = false;
        }
    }


}
