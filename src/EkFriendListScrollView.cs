/// <summary>
/// The friend list: a row a friend, which opens the friend's card. Built when the friends screen starts.
/// </summary>
public class EkFriendListScrollView : EkItemScrollView
{
	void Start()
	{
		EkFriendListDataSourceMgr.Get.DoRefreshDataSource();
		refreshListView();
	}

	public void refreshListView()
	{
		showItems(EkFriendListDataSourceMgr.Get.mItemDataList, item =>
		{
			EkFriendDetailBox detail = GetComponent<EkFriendDetailBox>();
			detail.friendData = item;
			detail.resetBox(1);
			detail.showFriendDetailBox();
		});
	}
}
