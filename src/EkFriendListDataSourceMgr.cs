using ElroLin;
using EvroRo;

/// <summary>
/// The friends screen's data source: the user's friends from the local rows, each with the friend's
/// ek_users row, the chat's ek_user_channels row and the friend's role, as the friend's card reads them.
/// Its object carries the screen's boxes, the chat box and its message list among them.
/// </summary>
public class EkFriendListDataSourceMgr : EkItemDataSourceMgr<EkFriendListDataSourceMgr>
{
    /// <summary>
    /// A friend whose ek_users or ek_user_channels row is not stored is not listed.
    /// </summary>
    public void DoRefreshDataSource()
    {
        mItemDataList.Clear();
        Query query = EkInitManager.Instance.UserQuery;
        ek_user_friends[] friends = query.SELECT<ek_user_friends>("userid", userid());
        if (friends == null) return;
        foreach (ek_user_friends friend in friends)
        {
            ek_users[] users = query.SELECT<ek_users>("id", friend.Friendid);
            ek_user_channels[] channels = query.SELECT<ek_user_channels>("channelid", friend.Channelid);
            if (users == null || channels == null) continue;
            ItemData item = new ItemData();
            item.mIndex = mItemDataList.Count;
            item.mName = friend.Fname;
            item.mUser = users[0];
            item.mFriend = friend;
            item.mData = channels[0];
            item.mRole = EkInitManager.Instance.SystemQuery.SELECT<ek_role_level>("id", friend.Froleid)[0];
            mItemDataList.Add(item);
        }
    }
}
