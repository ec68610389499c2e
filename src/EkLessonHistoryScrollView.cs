/// <summary>
/// Shows the entries of the open history data source as list rows; these rows get no tap handler.
/// </summary>
public class EkLessonHistoryScrollView : EkItemScrollView
{
	public void refreshListView()
	{
		// Shows the list as DoRefreshDataSource last filled it, so refresh the data source first.
		showItems(EkLessonHistoryDataSourceMgr.Get.mItemDataList);
	}
}
