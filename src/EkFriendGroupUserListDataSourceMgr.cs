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
    /// Rebuilds the items of currentChannel; with no cached members the list stays empty.
    /// </summary>
    public void DoRefreshDataSource()
    {
        ItemDataList.Clear();
        List<ek_users> users;
        if (!EkInitManager.Instance.mGroupChannelUserDic.TryGetValue(currentChannel.Channelid.ToString(), out users)) return;
        for (int i = 0; i < users.Count; i++)
        {
            ItemData item = new ItemData();
            item.mIndex = i;
            item.mName = users[i].Username;
            item.mUser = users[i];
            ItemDataList.Add(item);
        }
    }
}
