/// <summary>
/// Shows EkAssignmentDataSourceMgr's current item list as rows, without refreshing it first.
/// </summary>
public class EkAssignmentScrollView : EkItemScrollView
{
	public void refreshListView()
	{
		showItems(EkAssignmentDataSourceMgr.Get.mItemDataList);
	}
}
