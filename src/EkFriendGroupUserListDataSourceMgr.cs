using System.Collections.Generic;
using ElroLin;
using EvroRo;
using UnityEngine;

/// <summary>
/// The member list of one group: the members cached in EkInitManager.mGroupChannelUserDic under
/// the channel id, one item a member.
/// </summary>
public class EkFriendGroupUserListDataSourceMgr : MonoBehaviour
{
    private static EkFriendGroupUserListDataSourceMgr instance;

    public static EkFriendGroupUserListDataSourceMgr Get
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<EkFriendGroupUserListDataSourceMgr>();
            return instance;
        }
    }

    public ek_user_channels currentChannel;

    public List<ItemData> ItemDataList = new List<ItemData>();

    /// <summary>
    /// Rebuilds the items of currentChannel and the member list's rows; with no cached members the
    /// list is empty. A member's item holds the group's ek_user_channels row, the user's friend row of
    /// the member if there is one, and role level 0: ek_users carries no role, so a member shows the
    /// level every user starts at.
    /// </summary>
    public void DoRefreshDataSource()
    {
        ItemDataList.Clear();
        List<ek_users> users;
        EkInitManager.Instance.mGroupChannelUserDic.TryGetValue(currentChannel.Channelid.ToString(), out users);
        ek_role_level role = EkInitManager.Instance.SystemQuery.SELECT<ek_role_level>("id", 0)[0];
        for (int i = 0; users != null && i < users.Count; i++)
        {
            ek_user_friends[] friends = EkInitManager.Instance.UserQuery.SELECT<ek_user_friends>("friendid", users[i].Id);
            ItemData item = new ItemData();
            item.mIndex = i;
            item.mName = users[i].Username;
            item.mUser = users[i];
            item.mFriend = friends != null ? friends[0] : null;
            item.mData = currentChannel;
            item.mRole = role;
            ItemDataList.Add(item);
        }
        GetComponent<EkFriendGroupUserListScrollView>().refreshListView();
    }
}
