using ElroLin;
using EKMasterServer;
using EvroRo;
using LoopListViewDemo;
using UniRx;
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
