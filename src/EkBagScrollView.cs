/// <summary>
/// Shows EkBagDataSourceMgr's current item list as rows, without refreshing it first.
/// </summary>
public class EkBagScrollView : EkItemScrollView
{
	public void refreshListView()
	{
		showItems(EkBagDataSourceMgr.Get.mItemDataList);
	}
}
