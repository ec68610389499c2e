using System.Collections.Generic;
using ElroLin;
using UnityEngine.UI;

/// <summary>
/// The category scene's controller, a popup. Whoever opens the scene may hand it FinishDelegates in
/// "bookdelegate", run when it is closed. Opened with "type" "detail" it shows the lesson of
/// "bookdata" on the detail page, from which the lesson's test menu opens once the lesson is taken.
/// </summary>
public class EkCategorySceneController : EkSceneController
{
	public delegate void FinishDelegate();

	public Button closeButton;
	private List<object> delegateList;

	public override void OnSet(object data)
	{
		base.OnSet(data);
		Dictionary<string, object> dic = Util.GetListObject<Dictionary<string, object>>(data as List<object>);
		object value;
		if (dic.TryGetValue("bookdelegate", out value)) delegateList = value as List<object>;
		closeButton.onClick.AddListener(closeButtonClick);
		if ("detail".Equals(dic["type"])) showBookDetail(dic["bookdata"] as ItemData);
	}

	public void showBookDetail(ItemData bookdata)
	{
		EkBookDetailDataSourceMgr.Get.DoRefreshDataSource(bookdata, () => GetComponent<EkBookDetailScrollView>().refreshListView());
	}

	/// <summary>
	/// The test menu of the lesson shown, for a practice (1) or the exam (2), once the lesson is taken
	/// and its resources are in place.
	/// </summary>
	public void showLessonTest(int type)
	{
		ItemData item = EkBookDetailDataSourceMgr.Get.bookItemData;
		item.mUserLesson = EkBookDetailDataSourceMgr.Get.userLesson(((EvroRo.ek_system_lesson)item.mLesson).Lessonid);
		if (item.mUserLesson == null || item.mDownloadStatus != BookDownloadStatus.Download) return;
		EkLessonManager.Instance.bookItemData = item;
		EkLessonManager.Instance.processLessonTest(type);
		EkLessonCategoryTestMenuBox menu = GetComponent<EkLessonCategoryTestMenuBox>();
		menu.resetDetailBox(type);
		menu.showLessonCategoryTestBox();
	}

	public void closeButtonClick()
	{
		OnClickClose();
		if (delegateList == null) return;
		foreach (object finish in delegateList) ((FinishDelegate)finish)();
	}
}
