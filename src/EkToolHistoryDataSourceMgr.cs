using ElroLin;
using EvroRo;

/// <summary>
/// The words searched in the open dictionary (the lesson of currentData, the tool menu's item), the
/// last searched first.
/// </summary>
public class EkToolHistoryDataSourceMgr : EkItemDataSourceMgr<EkToolHistoryDataSourceMgr>
{
	public ItemData currentData;

	public void DoRefreshDataSource()
	{
		mItemDataList.Clear();
		ek_system_lesson lesson = currentData.mLesson as ek_system_lesson;
		ek_system_search[] rows = EkInitManager.Instance.SystemQuery.SELECT<ek_system_search>("WHERE lessonid = $p0 ORDER BY builddate DESC", new object[] { lesson.Lessonid });
		foreach (ek_system_search row in rows ?? new ek_system_search[0])
		{
			ItemData item = new ItemData();
			item.mIndex = mItemDataList.Count;
			item.mName = row.Word;
			item.mData = row;
			mItemDataList.Add(item);
		}
	}
}
