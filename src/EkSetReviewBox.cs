/*
 * Runs a star-rating and text review panel. Awake wires each star and the submit button, OnEnable
 * and OnDisable attach and clear the input listener that toggles the submit button, and
 * showReviewBox resets the panel before animating it in. Submitting with text shows a wait dialog
 * whose finish callback posts the user id, star count, review and a tick timestamp to the server.
 * A message dialog then reports a null response, a request error or the server's success flag. On
 * success, the dialog's callback animates the panel out, and FinishDone runs through the
 * animation's AnimDone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElroLin;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;

public class EkSetReviewBox : MonoBehaviour
{
	public delegate void FinishDelegate();

	[SerializeField]
	private GameObject reviewBox;

	public int mStarCount;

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

	private void Awake()
	{
		EkSetItemBox setItemBox = reviewBox.GetComponent<EkSetItemBox>();
		for (int i = 0; i < setItemBox.starList.Count; i++)
		{
			// Copy the loop counter so each closure keeps its own star index; capturing i would
			// make every star report the final loop value.
			int index = i;
			ClickEventListener.Get(setItemBox.starList[i].gameObject).SetClickEventHandler(delegate
			{
				starButtonClick(index);
			});
		}
		setItemBox.submitButton.onClick.AddListener(submitButtonClick);
	}

	private void OnEnable()
	{
		EkSetItemBox setItemBox = reviewBox.GetComponent<EkSetItemBox>();
		setItemBox.contentInputField.onValueChanged.AddListener(contentOnValueChanged);
	}

	private void OnDisable()
	{
		EkSetItemBox setItemBox = reviewBox.GetComponent<EkSetItemBox>();
		// This clears every handler on onValueChanged, not just the one OnEnable added.
		setItemBox.contentInputField.onValueChanged.RemoveAllListeners();
	}

	private void reset()
	{
		EkSetItemBox setItemBox = reviewBox.GetComponent<EkSetItemBox>();
		// A freshly shown box starts at one star, not zero.
		mStarCount = 1;
		SetStarCount(mStarCount);
		setItemBox.contentInputField.text = string.Empty;
	}

	private void Start()
	{
		Debug.Log("EkSetReviewBox Start");
		reviewBox.SetActive(value: true);
	}

	public void showReviewBox()
	{
		Debug.Log("showRootCategoryBox");
		reset();
		StartCoroutine(MoveIn(reviewBox, 0f));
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
		anim.MoveIn(eGUIMove.SelfAndChildren);
	}

	private IEnumerator MoveOut(GameObject box)
	{
		yield return null;
		GEAnim anim = box.GetComponent<GEAnim>();
		// AnimDone is assigned before MoveOut starts, so the out animation's completion reaches
		// FinishDone when one is set.
		anim.AnimDone = delegate
		{
			if (FinishDone != null)
			{
				FinishDone();
			}
		};
		anim.MoveOut(eGUIMove.SelfAndChildren);
	}

	public void starButtonClick(int index)
	{
		// Tapping the first star while exactly one is lit clears the rating to zero; any other tap
		// lights stars up to and including the tapped one, e.g. index 2 gives 3.
		if (index == 0 && mStarCount == 1)
		{
			mStarCount = 0;
		}
		else
		{
			mStarCount = index + 1;
		}
		SetStarCount(mStarCount);
	}

	public void SetStarCount(int count)
	{
		EkSetItemBox setItemBox = reviewBox.GetComponent<EkSetItemBox>();
		int i;
		// The first count stars turn red and the rest gray, so count must not exceed
		// starList.Count.
		for (i = 0; i < count; i++)
		{
			setItemBox.starList[i].color = EkLessonExtraConstant.REVIEW_RED_COLOR;
		}
		for (; i < setItemBox.starList.Count; i++)
		{
			setItemBox.starList[i].color = EkLessonExtraConstant.REVIEW_GRAY_COLOR;
		}
	}

	public void submitButtonClick()
	{
		EkSetItemBox setItemBox = reviewBox.GetComponent<EkSetItemBox>();
		// Empty text shows a fading message and returns before any request is made.
		if (string.IsNullOrEmpty(setItemBox.contentInputField.text))
		{
			LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
			loadingJobData.dialogType = DialogType.FadeInOrOut;
			loadingJobData.PutExtra("message", "内容不能为空！");
			SceneManager.Instance.LoadingJob(loadingJobData);
			return;
		}
		LoadingJobData waitJobData = new LoadingJobData(string.Empty);
		waitJobData.PutExtra("message", "请稍等...");
		// The request is built inside the wait dialog's finish callback, so the star count and
		// text are read at that moment.
		waitJobData.finishedDelegate = delegate
		{
			// Ticks of the local time, as a decimal string.
			string date = DateTime.Now.Ticks.ToString();
			List<string> urls = new List<string>();
			urls.Add(EkInitManager.Instance.BaseServerUrl);
			urls.Add("app");
			urls.Add("appreview");
			Dictionary<string, string> datas = new Dictionary<string, string>();
			datas.Add("userid", Register.GetString("userid", "0"));
			datas.Add("star", mStarCount.ToString());
			datas.Add("review", setItemBox.contentInputField.text);
			datas.Add("date", date);
			Dictionary<string, string> headers = new Dictionary<string, string>();
			headers.Add("Content-Type", "application/json");
			// The URL comes from the base server URL plus the segments "app" and "appreview".
			string url = Http.CreateURL(urls);
			HttpData httpData = new HttpData(url);
			httpData.headers = headers;
			httpData.datas = datas;
			httpData.popUp = false;
			httpData.finishedDelegate = delegate(UnityWebRequest www)
			{
				// Close the wait dialog before showing the outcome.
				SceneManager.Instance.Close();
				if (www == null)
				{
					LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
					loadingJobData.dialogType = DialogType.FadeInOrOut;
					loadingJobData.PutExtra("message", "连接服务器超时！");
					SceneManager.Instance.LoadingJob(loadingJobData);
				}
				else
				{
					if (www.isError)
					{
						LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
						loadingJobData.dialogType = DialogType.FadeInOrOut;
						loadingJobData.PutExtra("message", "连接服务器失败！");
						SceneManager.Instance.LoadingJob(loadingJobData);
						return;
					}
					Debug.Log(www.downloadHandler.text);
					IDictionary dict = JsonUtil.FromJson(www.downloadHandler.text);
					// The response JSON's "success" value is converted to a string and parsed as a
					// boolean.
					if (bool.Parse(dict["success"].ToString()))
					{
						LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
						loadingJobData.dialogType = DialogType.Yes;
						loadingJobData.PutExtra("message", "提交成功！感谢您的反馈！");
						SceneManager.Instance.LoadingJob(loadingJobData, null, delegate
						{
							hiddenReviewBox();
						});
					}
					else
					{
						LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
						loadingJobData.dialogType = DialogType.FadeInOrOut;
						loadingJobData.PutExtra("message", "提交失败！");
						SceneManager.Instance.LoadingJob(loadingJobData);
					}
				}
			};
			HttpManager.Instance.Post(httpData);
		};
		SceneManager.Instance.LoadingJob(waitJobData);
	}

	private void contentOnValueChanged(string str)
	{
		EkSetItemBox setItemBox = reviewBox.GetComponent<EkSetItemBox>();
		// This checks the field's current text rather than the str argument, and it writes
		// interactable only when the state changes.
		if (!string.IsNullOrEmpty(setItemBox.contentInputField.text))
		{
			if (!setItemBox.submitButton.interactable)
			{
				setItemBox.submitButton.interactable = true;
			}
		}
		else if (setItemBox.submitButton.interactable)
		{
			setItemBox.submitButton.interactable = false;
		}
	}
}
