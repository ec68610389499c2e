using ElroLin;
using EKMasterServer;
using EvroRo;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;


public class PersonInfo
{
    public int mId;
    public string mName;
    public string mHeadIcon;
}


/// <summary>
/// One listed message. mPersonId is 0 or 2 for received messages and 1 or 3 for own ones; mStatus
/// is false on a failed send.
/// </summary>
public class ChatMsg
{
    /// <summary>
    /// 昵称
    /// </summary>
    public string mSender;

    public string mRandomId;
    public string mItemIcon;

    public string mJob;

    public string mDate;

    public int mVip;

    public int mRoleId;

    public int mPersonId;

    public bool mStatus;


    public MsgTypeEnum mMsgType;
    public string mSrtMsg;

    public string mPicMsgSpriteName;
}


/// <summary>
/// The open chat's message list: the stored ek_user_channel_message rows of userchannel, then the
/// messages sent and received while the chat is open.
/// </summary>
public class EkFriendMessageDataSourceMgr : MonoBehaviour
{
    /// <summary>
    /// The Messagetype values of text and picture messages, as the chat box sends them.
    /// </summary>
    private const int TextMessageType = 10;

    private const int PictureMessageType = 11;

    private static EkFriendMessageDataSourceMgr instance;

    public static EkFriendMessageDataSourceMgr Get
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<EkFriendMessageDataSourceMgr>();
            return instance;
        }
    }

    public ek_user_channels userchannel;

    public List<ChatMsg> ChatMsgList = new List<ChatMsg>();

    /// <summary>
    /// Builds the list from the channel's stored rows in the order they were stored. Own rows get
    /// mPersonId 3 in friend and service chats (Ctype 0 and 1) and 1 otherwise; the others' rows 2
    /// and 0, as the chat box gives live messages.
    /// </summary>
    public void InitChatDataSource()
    {
        ChatMsgList.Clear();
        ek_user_channel_message[] rows = EkInitManager.Instance.UserQuery.SELECT<ek_user_channel_message>("channelid", userchannel.Channelid);
        if (rows == null) return;
        int userid = int.Parse(Register.GetString("userid", "0"));
        bool single = userchannel.Ctype == 0 || userchannel.Ctype == 1;
        foreach (ek_user_channel_message row in rows)
        {
            ChatMsg msg = new ChatMsg();
            msg.mStatus = true;
            msg.mSender = row.Sender;
            msg.mItemIcon = row.Photo;
            msg.mJob = row.Job;
            msg.mDate = row.Date;
            msg.mVip = row.Vip;
            msg.mRoleId = row.Roleid;
            msg.mPersonId = (row.Userid == userid ? 1 : 0) + (single ? 2 : 0);
            if (row.Messagetype == TextMessageType)
            {
                msg.mMsgType = MsgTypeEnum.Str;
                msg.mSrtMsg = row.Content;
            }
            else if (row.Messagetype == PictureMessageType)
            {
                msg.mMsgType = MsgTypeEnum.Picture;
                msg.mPicMsgSpriteName = row.Image;
            }
            ChatMsgList.Add(msg);
        }
    }
}
