using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The chat box's message list: a list view over EkFriendMessageDataSourceMgr.ChatMsgList, one
/// item a message, received ones (mPersonId 0 and 2) on the left and own ones on the right.
/// </summary>
public class EkFriendMessageScrollView : MonoBehaviour
{
    public LoopListView2 mLoopListView;

    void Start()
    {
        initScrollView();
    }

    public void initScrollView()
    {
        mLoopListView.InitListView(EkFriendMessageDataSourceMgr.Get.ChatMsgList.Count, OnGetItemByIndex);
    }

    private LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int index)
    {
        List<ChatMsg> list = EkFriendMessageDataSourceMgr.Get.ChatMsgList;
        if (index < 0 || index >= list.Count) return null;
        ChatMsg msg = list[index];
        LoopListViewItem2 item = listView.NewListViewItem(msg.mPersonId % 2 == 0 ? "LeftItem" : "RightItem");
        item.UserObjectData = msg;
        return item;
    }

    /// <summary>
    /// Shows the list again from its start, as after the data source was built for another chat.
    /// </summary>
    public void refreshListView()
    {
        mLoopListView.SetListItemCount(EkFriendMessageDataSourceMgr.Get.ChatMsgList.Count, true);
    }

    /// <summary>
    /// Shows the messages added to the list, keeping the position.
    /// </summary>
    public void OnAddItemBtnClicked()
    {
        mLoopListView.SetListItemCount(EkFriendMessageDataSourceMgr.Get.ChatMsgList.Count, false);
    }

    /// <summary>
    /// Moves the list to its last message.
    /// </summary>
    public void OnJumpBtnClicked()
    {
        mLoopListView.MovePanelToItemIndex(EkFriendMessageDataSourceMgr.Get.ChatMsgList.Count - 1, 0);
    }
}
