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
			int index = i;
			// Copy the loop index so each star's click handler keeps its own position instead of
			// sharing the loop variable.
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
		// Added on every enable and cleared on disable, so the handler is never attached twice.
		setItemBox.contentInputField.onValueChanged.AddListener(contentOnValueChanged);
	}

	private void OnDisable()
	{
		EkSetItemBox setItemBox = reviewBox.GetComponent<EkSetItemBox>();
		// This removes every listener on the field, not only contentOnValueChanged.
		setItemBox.contentInputField.onValueChanged.RemoveAllListeners();
	}

	private void reset()
	{
		EkSetItemBox setItemBox = reviewBox.GetComponent<EkSetItemBox>();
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
		// Wait one frame before animating out.
		yield return null;
		GEAnim anim = box.GetComponent<GEAnim>();
		// Set the callback before MoveOut so FinishDone fires when the animation ends.
		anim.AnimDone = delegate
		{
			if (FinishDone != null)
			{
				FinishDone();
			}
		};
		anim.MoveOut(eGUIMove.SelfAndChildren);
	}

	/// <summary>
	/// Tapping the first star while exactly one is lit clears the rating to zero. Any other tap
	/// lights stars up to it: index 2 gives 3 stars.
	/// </summary>
	public void starButtonClick(int index)
	{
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

	/// <summary>
	/// Stars before count turn red and the rest turn gray. count must not exceed starList.Count.
	/// </summary>
	public void SetStarCount(int count)
	{
		EkSetItemBox setItemBox = reviewBox.GetComponent<EkSetItemBox>();
		int i;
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
		// An empty comment shows a message and posts nothing.
		if (string.IsNullOrEmpty(setItemBox.contentInputField.text))
		{
			LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
			loadingJobData.dialogType = DialogType.FadeInOrOut;
			loadingJobData.PutExtra("message", "内容不能为空！");
			SceneManager.Instance.LoadingJob(loadingJobData);
			return;
		}
		LoadingJobData loadingJobData2 = new LoadingJobData(string.Empty);
		loadingJobData2.PutExtra("message", "请稍等...");
		// The request is built and posted only after the progress dialog has started.
		loadingJobData2.finishedDelegate = delegate
		{
			// Ticks count 100-nanosecond intervals, so each submission gets a distinct date value.
			string value = DateTime.Now.Ticks.ToString();
			List<string> list = new List<string>();
			list.Add(EkInitManager.Instance.BaseServerUrl);
			list.Add("app");
			list.Add("appreview");
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			// Users without a stored id are sent as "0".
			dictionary.Add("userid", Register.GetString("userid", "0"));
			dictionary.Add("star", mStarCount.ToString());
			dictionary.Add("review", setItemBox.contentInputField.text);
			dictionary.Add("date", value);
			Dictionary<string, string> dictionary2 = new Dictionary<string, string>();
			dictionary2.Add("Content-Type", "application/json");
			string u = Http.CreateURL(list);
			HttpData httpData = new HttpData(u);
			httpData.headers = dictionary2;
			httpData.datas = dictionary;
			httpData.popUp = false;
			httpData.finishedDelegate = delegate(UnityWebRequest www)
			{
				// Close the progress dialog before showing any result message.
				SceneManager.Instance.Close();
				if (www == null)
				{
					LoadingJobData loadingJobData4 = new LoadingJobData(string.Empty);
					loadingJobData4.dialogType = DialogType.FadeInOrOut;
					loadingJobData4.PutExtra("message", "连接服务器超时！");
					SceneManager.Instance.LoadingJob(loadingJobData4);
				}
				else
				{
					if (www.isError)
					{
						LoadingJobData loadingJobData5 = new LoadingJobData(string.Empty);
						loadingJobData5.dialogType = DialogType.FadeInOrOut;
						loadingJobData5.PutExtra("message", "连接服务器失败！");
						SceneManager.Instance.LoadingJob(loadingJobData5);
						return;
					}
					Debug.Log(www.downloadHandler.text);
					IDictionary dictionary3 = JsonUtil.FromJson(www.downloadHandler.text);
					if (bool.Parse(dictionary3["success"].ToString()))
					{
						LoadingJobData loadingJobData6 = new LoadingJobData(string.Empty);
						loadingJobData6.dialogType = DialogType.Yes;
						loadingJobData6.PutExtra("message", "提交成功！感谢您的反馈！");
						// The box slides out only after the user confirms the success dialog.
						SceneManager.Instance.LoadingJob(loadingJobData6, null, delegate
						{
							hiddenReviewBox();
						});
					}
					else
					{
						LoadingJobData loadingJobData3 = new LoadingJobData(string.Empty);
						loadingJobData3.dialogType = DialogType.FadeInOrOut;
						loadingJobData3.PutExtra("message", "提交失败！");
						SceneManager.Instance.LoadingJob(loadingJobData3);
					}
				}
			};
			HttpManager.Instance.Post(httpData);
		};
		SceneManager.Instance.LoadingJob(loadingJobData2);
	}

	/// <summary>
	/// Submit is clickable only while the comment has text.
	/// </summary>
	private void contentOnValueChanged(string str)
	{
		EkSetItemBox setItemBox = reviewBox.GetComponent<EkSetItemBox>();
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
