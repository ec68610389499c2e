using System;
using System.Collections;
using System.Collections.Generic;
using ElroLin;
using EvroRo;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// AskScene's controller and the data source of its question list: the asks it was opened with
/// ("lessondata", fetched for "asktype"), an ItemData an ask with the ask in mData. Its object
/// carries the screen's boxes and list views; mask and promptCoin are the reward prompt's shield
/// and panel, which the new-question box uses.
/// </summary>
public class EkAskListDataSourceMgr : EkSceneController
{
	private static EkAskListDataSourceMgr instance;

	public static EkAskListDataSourceMgr Get
	{
		get { return instance; }
	}

	public GameObject mask;
	public GameObject promptCoin;
	public Button closeButton;
	public Button newButton;
	public Button ownButton;

	public List<ItemData> mItemDataList = new List<ItemData>();

	/// <summary>
	/// The lesson the asks are of; a new question is asked of it.
	/// </summary>
	private ItemData lessonData;
	private string askType;

	public override void Awake()
	{
		base.Awake();
		instance = this;
	}

	public override void OnSet(object data)
	{
		base.OnSet(data);
		Dictionary<string, object> extras = Util.GetListObject<Dictionary<string, object>>(data as List<object>);
		lessonData = extras["lessondata"] as ItemData;
		askType = extras["asktype"] as string;
		// The home screen's asks are of its lesson (1000) among the system lessons, and of no skill.
		ek_user_lesson userLesson = lessonData.mUserLesson as ek_user_lesson;
		if (lessonData.mLesson == null) lessonData.mLesson = (lessonData.mBookLessonList as List<ek_system_lesson>).Find(l => l.Lessonid == userLesson.Lessonid);
		if (lessonData.mLessonSkill == null) lessonData.mLessonSkill = new ek_lesson_skill();
		showAsks(lessonData.mLessonAsk as List<ek_system_lesson_ask>);
		closeButton.onClick.AddListener(OnClickClose);
		newButton.onClick.AddListener(newButtonClick);
		ownButton.onClick.AddListener(ownButtonClick);
	}

	private void showAsks(List<ek_system_lesson_ask> asks)
	{
		mItemDataList.Clear();
		foreach (ek_system_lesson_ask ask in asks)
		{
			ItemData item = new ItemData();
			item.mIndex = mItemDataList.Count;
			item.mName = ask.Content;
			item.mData = ask;
			mItemDataList.Add(item);
		}
		GetComponent<EkAskListScrollView>().refreshListView();
	}

	/// <summary>
	/// Fetches the asks again, as the home screen fetched them, and redraws the list.
	/// </summary>
	public void refreshList()
	{
		Dictionary<string, string> datas = new Dictionary<string, string>();
		datas.Add("lessonid", (lessonData.mUserLesson as ek_user_lesson).Lessonid.ToString());
		datas.Add("type", askType);
		datas.Add("page", lessonData.mPage.ToString());
		post("getlessonask", datas, (IDictionary reply) => showAsks(rows<ek_system_lesson_ask>(reply["data"])));
	}

	public void newButtonClick()
	{
		EkAskNewBox box = GetComponent<EkAskNewBox>();
		box.type = 1;
		box.isOwn = false;
		box.itemData = lessonData;
		box.showAskNewBox();
	}

	public void ownButtonClick()
	{
		EkAskOwnListDataSourceMgr.Get.DoRefreshDataSource();
		GetComponent<EkAskOwnListScrollView>().refreshListView();
		GetComponent<EkAskOwnListBox>().showAskOwnListBox();
	}

	/// <summary>
	/// The rows of a reply's list, each keeping the server's id in Systemid.
	/// </summary>
	public static List<T> rows<T>(object data) where T : new()
	{
		List<T> list = new List<T>();
		foreach (object row in (data as IList) ?? new object[0])
		{
			T model = JsonUtil.FromJson<T>(row as IDictionary);
			ModelFields.Find(typeof(T), "systemid").SetValue(model, ModelFields.Find(typeof(T), "id").GetValue(model));
			list.Add(model);
		}
		return list;
	}

	/// <summary>
	/// Sends ask/action behind a wait popup, which closes when the reply comes; a successful reply
	/// goes to done, any other shows why.
	/// </summary>
	public static void post(string action, Dictionary<string, string> datas, Action<IDictionary> done)
	{
		LoadingJobData job = new LoadingJobData(string.Empty);
		job.PutExtra("message", "请稍等...");
		job.finishedDelegate = (List<object> obj, LoadingJobController controller) =>
		{
			HttpData httpData = new HttpData(Http.CreateURL(new List<string> { EkInitManager.Instance.BaseServerUrl, "ask", action }));
			httpData.headers.Add("Content-Type", "application/json");
			httpData.datas = datas;
			httpData.finishedDelegate = (UnityWebRequest www) =>
			{
				SceneManager.Instance.Close(null);
				IDictionary reply = www == null || www.isError ? null : JsonUtil.FromJson(www.downloadHandler.text);
				if (reply != null && bool.Parse(reply["success"].ToString()))
				{
					done(reply);
					return;
				}
				toast(www == null ? "连接服务器超时！" : www.isError ? "连接服务器失败！" : "请求失败！");
			};
			HttpManager.Instance.Post(httpData);
		};
		SceneManager.Instance.LoadingJob(job);
	}

	public static void toast(string message)
	{
		LoadingJobData job = new LoadingJobData(string.Empty);
		job.dialogType = DialogType.FadeInOrOut;
		job.PutExtra("message", message);
		SceneManager.Instance.LoadingJob(job);
	}
}
