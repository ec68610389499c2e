public class EkHomeScrollView1 : EkItemScrollView
{
	public void refreshListView()
	{
		showItems(EkHomeDataSourceMgr1.Get.mItemDataList);
	}
}
