using System.Collections.Generic;
using System.Linq;
using ElroLin;
using EvroRo;

/// <summary>
/// The questions of the test on show (each row's mData its ek_user_lesson_examcontent_records), by
/// position: all of them, or only those answered wrong; pageIndex is the one on show.
/// </summary>
public class EkLessonTestDataSourceMgr : EkItemDataSourceMgr<EkLessonTestDataSourceMgr>
{
	public int pageIndex;

	/// <summary>
	/// How many questions the test has.
	/// </summary>
	public int TotalItemCount
	{
		get { return EkLessonManager.Instance.examDictionary.Count; }
	}

	public void DoRefreshDataSource()
	{
		show(EkLessonManager.Instance.examDictionary.Values);
	}

	public void DoLoadWrongDataSource()
	{
		show(EkLessonManager.Instance.testWrongList);
	}

	private void show(IEnumerable<ek_user_lesson_examcontent_records> exams)
	{
		mItemDataList.Clear();
		foreach (ek_user_lesson_examcontent_records exam in exams.OrderBy(e => e.Position))
		{
			ItemData item = new ItemData();
			item.mIndex = mItemDataList.Count;
			item.mName = exam.Position.ToString();
			item.mData = exam;
			mItemDataList.Add(item);
		}
	}
}
