using System.Collections.Generic;
using ElroLin;
using EvroRo;

/// <summary>
/// The home list: the lessons the user studies (as getUserStudyLesssons last read them), each with its
/// system lesson. It also keeps the sprites the person tab loaded, once loaded.
/// </summary>
public class EkHomeDataSourceMgr1 : EkItemDataSourceMgr<EkHomeDataSourceMgr1>
{
	public List<object> homeBundleObject;

	public void DoRefreshDataSource()
	{
		mItemDataList.Clear();
		ek_user_lesson[] lessons = EkInitManager.Instance.userStudyLessons;
		if (lessons == null)
		{
			return;
		}
		foreach (ek_user_lesson lesson in lessons)
		{
			ItemData item = new ItemData();
			item.mIndex = mItemDataList.Count;
			item.mUserLesson = lesson;
			ek_system_lesson[] systemLessons = EkInitManager.Instance.SystemQuery.SELECT<ek_system_lesson>("lessonid", lesson.Lessonid);
			if (systemLessons != null)
			{
				item.mLesson = systemLessons[0];
				item.mName = systemLessons[0].Title;
			}
			mItemDataList.Add(item);
		}
	}
}
