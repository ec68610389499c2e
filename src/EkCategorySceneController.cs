using System.Collections.Generic;
using System.Linq;
using ElroLin;
using EvroRo;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The category scene's controller, a popup. Whoever opens the scene may hand it FinishDelegates in
/// "bookdelegate", run when it is closed. Opened with "type" "detail" it shows the lesson of
/// "bookdata" on the detail page, from which the lesson's test menu opens once the lesson is taken.
/// Opened with "category" it lists the hot lessons and the second-level categories that the home screen
/// hands it; a category opens its sub-categories, a sub-category lists its lessons, a lesson its detail page.
/// </summary>
public class EkCategorySceneController : EkSceneController
{
	public delegate void FinishDelegate();

	public Button closeButton;
	public EkItemScrollView hotLessonView;
	public EkItemScrollView secondCategoryView;
	public EkItemScrollView categoryLessonView;
	private List<object> delegateList;

	public override void OnSet(object data)
	{
		base.OnSet(data);
		Dictionary<string, object> dic = Util.GetListObject<Dictionary<string, object>>(data as List<object>);
		object value;
		if (dic.TryGetValue("bookdelegate", out value)) delegateList = value as List<object>;
		closeButton.onClick.AddListener(closeButtonClick);
		if ("detail".Equals(dic["type"])) showBookDetail(dic["bookdata"] as ItemData);
		if ("category".Equals(dic["type"])) showCategory(dic);
	}

	private void showCategory(Dictionary<string, object> dic)
	{
		List<int> hots = new List<int>();
		List<ItemData> seconds = new List<ItemData>();
		foreach (ek_category_root root in (dic["category_root"] as ek_category_root[]) ?? new ek_category_root[0])
		{
			foreach (ek_system_hot_lesson hot in (((Dictionary<string, object>)dic["system_hot_lesson"])[root.Title] as ek_system_hot_lesson[]) ?? new ek_system_hot_lesson[0]) hots.Add(hot.Lessonid);
			foreach (ek_category_second second in (((Dictionary<string, object>)dic["category_second"])[root.Title] as ek_category_second[]) ?? new ek_category_second[0])
			{
				seconds.Add(new ItemData { mIndex = seconds.Count, mName = second.Title, mData = second });
			}
		}
		showLessons(hotLessonView, hots.Distinct());
		EkBookDetailItemDetail detail = GetComponent<EkBookDetailScrollView>().itembox.GetComponent<EkBookDetailItemDetail>();
		secondCategoryView.showItems(seconds, item =>
		{
			GameObject row = secondCategoryView.content.GetChild(item.mIndex).gameObject;
			row.GetComponent<EkItemBox>().dataObject = item.mData;
			detail.itemButtonClick(row);
		});
	}

	/// <summary>
	/// The lessons of a sub-category entry ("thirdid=fourid=name"): those whose category path is its titles
	/// from the root down, joined by "|".
	/// </summary>
	public void showCategoryLessons(ItemData item)
	{
		string[] entry = ((string)item.mData).Split('=');
		Query book = EkInitManager.Instance.BookQuery;
		ek_category_third third = book.SELECT<ek_category_third>("id", int.Parse(entry[0]))[0];
		ek_category_second second = book.SELECT<ek_category_second>("id", third.Parentid)[0];
		string path = book.SELECT<ek_category_root>("id", second.Parentid)[0].Title + "|" + second.Title + "|" + third.Title;
		if (entry[1] != "0") path += "|" + book.SELECT<ek_category_four>("id", int.Parse(entry[1]))[0].Title;
		ek_system_category_lesson[] lessons = EkInitManager.Instance.SystemQuery.SELECT<ek_system_category_lesson>("path", path) ?? new ek_system_category_lesson[0];
		showLessons(categoryLessonView, lessons.Select(l => l.Lessonid));
	}

	/// <summary>
	/// A row for each lesson of the system database; a row opens the lesson's detail page.
	/// </summary>
	private void showLessons(EkItemScrollView view, IEnumerable<int> lessonids)
	{
		List<ItemData> items = new List<ItemData>();
		foreach (int lessonid in lessonids)
		{
			ek_system_lesson[] lessons = EkInitManager.Instance.SystemQuery.SELECT<ek_system_lesson>("lessonid", lessonid);
			if (lessons != null) items.Add(new ItemData { mIndex = items.Count, mName = lessons[0].Title, mData = lessons[0] });
		}
		view.showItems(items, item => showBookDetail(new ItemData { mLesson = item.mData }));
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
