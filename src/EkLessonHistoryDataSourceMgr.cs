using System;
using ElroLin;
using EvroRo;

/// <summary>
/// The attempts of the lesson's test skill of one kind (1 practice, 2 exam), newest first: when,
/// the score and the answers right of those asked.
/// </summary>
public class EkLessonHistoryDataSourceMgr : EkItemDataSourceMgr<EkLessonHistoryDataSourceMgr>
{
	public void DoRefreshDataSource(int testType)
	{
		mItemDataList.Clear();
		foreach (ek_user_lesson_examlist_records record in EkLessonManager.Instance.examRecords(testType))
		{
			ItemData item = new ItemData();
			item.mIndex = mItemDataList.Count;
			item.mName = EkLessonExtraConstant.formatDate6(record.Builddate) + "  " + record.Score + "  " + record.Rightcount + "/" + record.Subjectcount;
			item.mData = record;
			mItemDataList.Add(item);
		}
	}
}
