using ElroLin;
using EvroRo;

/// <summary>
/// A group's member list: a row a member, which opens the member's card. A friend, or oneself, is
/// shown without the add button; the group's owner also gets the banner and remove.
/// </summary>
public class EkFriendGroupUserListScrollView : EkItemScrollView
{
	public void refreshListView()
	{
		showItems(EkFriendGroupUserListDataSourceMgr.Get.ItemDataList, item =>
		{
			int userid = int.Parse(Register.GetString("userid", "0"));
			bool known = item.mFriend != null || ((ek_users)item.mUser).Id == userid;
			bool owner = ((ek_user_channels)item.mData).Cadminid == userid;
			EkFriendGroupUserDetailBox detail = GetComponent<EkFriendGroupUserDetailBox>();
			detail.friendData = item;
			detail.resetBox((known ? 1 : 2) + (owner ? 2 : 0));
			detail.showFriendDetailBox();
		});
	}
}
