/*
 * Drives one open chat window: Start subscribes to the chat client, PushChannelMessage shows other
 * users' channel packets that belong to the open UserChannel, and OnSendClick sends typed text as
 * a channel packet whose pipe-separated Head carries the sender's id, name, time, level, VIP, job
 * and photo. Both directions end as ChatMsg entries appended to
 * EkFriendMessageDataSourceMgr.Get.ChatMsgList, after which the sibling EkFriendMessageScrollView
 * adds an item and jumps to it. UserChannel must be assigned before showMessageBox, which picks
 * the chat channel, refreshes the labels through reset and slides the box in. The emoji and extra
 * panels share the InputfieldSlideScreen flags isShow, isEmoji and isAdd, which the button
 * handlers toggle and OnMessageBoxClicked clears. showGroupBox opens the group detail box,
 * fetching the member list over HTTP when it is not yet cached.
 */
using ElroLin;
using EKMasterServer;
using EvroRo;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;

public class EkFriendMessageBox : MonoBehaviour
{

    /// <summary>
    /// Signature of the callbacks held in ShowFinishDone and CloseFinishDone, which MoveIn and
    /// MoveOut invoke only when they are non-null.
    /// </summary>
    public delegate void FinishDelegate();

    /// <summary>
    /// Values of ChatMessagePacket.Type: OnMessageReceived routes 3 to PushPrivateMessage and 4 to
    /// PushChannelMessage, and every packet this class sends uses one of the two.
    /// </summary>
    private const byte WhisperChatType = 3;

    private const byte ChannelChatType = 4;

    /// <summary>
    /// Values of ChatMessagePacket.MessageType, read by PushChannelMessage and showSelfMessage to
    /// choose text or picture; OnSendClick only sends 10.
    /// </summary>
    private const byte TextMessageType = 10;

    private const byte PictureMessageType = 11;

    [SerializeField]
    private GameObject messageBox;

    [SerializeField]
    private GameObject emojiObject;

    [SerializeField]
    private GameObject voiceObject;

    public TMP_InputField InputField;

    public Text titleText;

    public GameObject contentbox;

    public Text backText;

    public GameObject pick;

    /// <summary>
    /// reset reads itemData.mFriend only for Ctype 0 chats, to title the window with the friend's
    /// name.
    /// </summary>
    public ItemData itemData;

    /// <summary>
    /// The open chat; reset, showMessageBox, OnSendClick, PushChannelMessage and showGroupBox all
    /// dereference it, so it has to be assigned through UserChannel first.
    /// </summary>
    private ek_user_channels userchannel;

    /// <summary>
    /// Raised from Update with the new focus state, once per change rather than every frame.
    /// </summary>
    public event Action<bool> OnInputFocusChange;

    #region Private vars
    /// <summary>
    /// Focus state seen in the previous Update; comparing against it is what limits
    /// OnInputFocusChange to transitions.
    /// </summary>
    private bool _wasFocused;

    private int resetCount;

    #endregion
    private FinishDelegate mCloseFinishDone = null;

    private FinishDelegate mShowFinishDone = null;

    public FinishDelegate ShowFinishDone
    {
        get
        {
            return mShowFinishDone;
        }
        set
        {
            mShowFinishDone = value;
        }
    }

    public FinishDelegate CloseFinishDone
    {
        get
        {
            return mCloseFinishDone;
        }
        set
        {
            mCloseFinishDone = value;
        }
    }


    private void Awake()
    {
        ClickEventListener ev = ClickEventListener.Get(messageBox);
        ev.SetClickEventHandler((obj) =>
        {
            OnMessageBoxClicked();
        });
        // onEndEdit also fires when the field merely loses focus; requiring Return or keypad Enter
        // to have gone down this frame keeps a click elsewhere from sending the text.
        InputField.onEndEdit.AddListener((val) =>
        {
            if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
            {
                OnSendClick();
            }
        });

        InputfieldSlideScreen contenbox = messageBox.FindChildObject<InputfieldSlideScreen>("contentbox");
        // When the content box finishes sliding, the message scroll view is cleared, rebuilt and
        // jumped, so the visible list is laid out again after the slide.
        contenbox.FinishDone = new InputfieldSlideScreen.FinishDelegate(() =>
        {
            EkFriendMessageScrollView ekFriendMessageScrollView = this.gameObject.GetComponent<EkFriendMessageScrollView>();
            ekFriendMessageScrollView.mLoopListView.clearScrollView();
            ekFriendMessageScrollView.initScrollView();
            ekFriendMessageScrollView.OnJumpBtnClicked();
        });
    }


    public void reset()
    {
        // Snapshot of the label before any change; each branch below replaces the word 好友 in this
        // snapshot with its own word for Ctype 1, 2 and 3, while Ctype 0 keeps the label as it is.
        string back = backText.text;

        if (userchannel == null) return;
        titleText.text = userchannel.Cshowname;

        // For a friend chat the friend's name replaces Cshowname, with the remark in parentheses
        // when one is set, e.g. Fname "a" and Fmark "b" give "a(b)".
        if (userchannel.Ctype == 0 && itemData.mFriend != null)
        {
            ek_user_friends friend = itemData.mFriend as ek_user_friends;
            titleText.text = friend.Fname;
            if (!string.IsNullOrEmpty(friend.Fmark))
                titleText.text = friend.Fname + "(" + friend.Fmark + ")";
        }

        if (userchannel.Ctype == 1)
        {
            backText.text = back.Replace("好友", "客服");
        }
        if (userchannel.Ctype == 2)
        {
            backText.text = back.Replace("好友", "广播");
        }
        if (userchannel.Ctype == 3)
        {
            backText.text = back.Replace("好友", "群");
            // Group chats also show the pick object; no other branch touches it.
            pick.SetActive(true);
        }

    }

    /// <summary>
    /// Every subscription here is removed in OnDestroy; the two lists must stay paired or the chat
    /// client would keep calling handlers of a destroyed component.
    /// </summary>
    private void Start()
    {
        Debug.Log("EkFriendMessageBox Start");
        messageBox.SetActive(true);
        Msf.Client.Chat.MessageReceived += OnMessageReceived;
        Msf.Client.Chat.UserJoinedChannel += OnUserJoinedChannel;
        Msf.Client.Chat.UserLeftChannel += OnUserLeftChannel;

    }

    public ek_user_channels UserChannel
    {
        get
        {
            return userchannel;
        }

        set
        {
            userchannel = value;
        }
    }

    /// <summary>
    /// Two paths end in the same display steps: a cached member list shows the box as soon as a
    /// loading job finishes, otherwise the list is fetched from the server first.
    /// </summary>
    public void showGroupBox()
    {
        EkFriendGroupBox groupbox = this.gameObject.GetComponent<EkFriendGroupBox>();
        groupbox.grouptype = GroupType.DETAIL;
        // Members are cached per channel id string; a successful fetch below adds the entry, so
        // the next call for this channel takes the first branch.
        Dictionary<string, List<ek_users>> mGroupChannelUserDic = EkInitManager.Instance.mGroupChannelUserDic;

        if (mGroupChannelUserDic.ContainsKey(userchannel.Channelid.ToString()))
        {
            // This loading job, with an empty message, only serves to run the finish delegate,
            // which closes it again before opening the group box.
            LoadingJobData secondLoadingJobData = new LoadingJobData(string.Empty);
            secondLoadingJobData.PutExtra("message", string.Empty);
            secondLoadingJobData.finishedDelegate = new LoadingJobData.FinishedDelegate((list, loadingJob) =>
            {
                EkFriendGroupUserListDataSourceMgr.Get.currentChannel = userchannel;
                EkFriendGroupUserListDataSourceMgr.Get.DoRefreshDataSource();
                SceneManager.Instance.Close();
                groupbox.userchannel = userchannel;
                groupbox.showFriendGroupBox();
            });
            ElroLin.SceneManager.Instance.LoadingJob(secondLoadingJobData, null, null);
        }
        else
        {
            LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
            loadingJobData.PutExtra("message", "请稍等...");
            loadingJobData.finishedDelegate = new LoadingJobData.FinishedDelegate((list, loadingJob) =>
            {

                // Parts joined by Http.CreateURL: the server base, then chat, then
                // getgroupchannellist; the only body field is channelid.
                List<string> strURLList = new List<string>();
                strURLList.Add(EkInitManager.Instance.BaseServerUrl);
                strURLList.Add("chat");
                strURLList.Add("getgroupchannellist");

                Dictionary<string, string> dataKeyValue = new Dictionary<string, string>();
                dataKeyValue.Add("channelid", userchannel.Channelid.ToString());
                Dictionary<string, string> headerKeyValue = new Dictionary<string, string>();
                headerKeyValue.Add("Content-Type", "application/json");
                string url = Http.CreateURL(strURLList);
                HttpData httpData = new HttpData(url);
                httpData.headers = headerKeyValue;
                httpData.datas = dataKeyValue;
                httpData.popUp = false;
                httpData.finishedDelegate = new Http.FinishedDelegate((www) =>
                {

                    // The waiting dialog is closed first on every outcome, before an error dialog
                    // or the group box appears.
                    SceneManager.Instance.Close();

                    // A null response and an isError response get separate fading dialogs, one for
                    // a failed connection and one for a timeout.
                    if (www == null)
                    {
                        LoadingJobData ErrorJobData = new LoadingJobData(string.Empty);
                        ErrorJobData.dialogType = DialogType.FadeInOrOut;
                        ErrorJobData.PutExtra("message", "连接用户服务器失败！");
                        ElroLin.SceneManager.Instance.LoadingJob(ErrorJobData, null, null);
                    }
                    else if (www.isError)
                    {
                        LoadingJobData ErrorJobData = new LoadingJobData(string.Empty);
                        ErrorJobData.dialogType = DialogType.FadeInOrOut;
                        ErrorJobData.PutExtra("message", "连接用户服务器超时！");
                        ElroLin.SceneManager.Instance.LoadingJob(ErrorJobData, null, null);
                    }
                    else
                    {
                        Debug.Log(www.downloadHandler.text);
                        IDictionary responseDictionary = JsonUtil.FromJson(www.downloadHandler.text);

                        // The reply is read as a success flag, an optional data array of users and
                        // an optional cdata channel object; a false flag shows the request-failed
                        // dialog instead.
                        bool success = Convert.ToBoolean(responseDictionary["success"].ToString());

                        if (success)
                        {
                            if (responseDictionary["data"] != null)
                            {
                                IList elements = responseDictionary["data"] as IList;
                                List<ek_users> userlist = new List<ek_users>();

                                for (int i = 0; i < elements.Count; i++)
                                {
                                    IDictionary friendElement = elements[i] as IDictionary;

                                    ek_users friend = JsonUtil.FromJson<ek_users>(friendElement);
                                    userlist.Add(friend);

                                }

                                // Dictionary.Add stores the list under the channel id; this path
                                // is only reached when the key was absent at the top of
                                // showGroupBox.
                                EkInitManager.Instance.mGroupChannelUserDic.Add(userchannel.Channelid.ToString(), userlist);
                            }


                            if (responseDictionary["cdata"] != null)
                            {
                                IDictionary cele = responseDictionary["cdata"] as IDictionary;
                                ek_system_channels cchannel = JsonUtil.FromJson<ek_system_channels>(cele);
                                // Systemid is copied from Id before the insert so the stored row
                                // matches the systemid query below.
                                cchannel.Systemid = cchannel.Id;
                                // The server's channel details overwrite the open channel's
                                // display fields, which updateData_ek_user_channels then saves.
                                userchannel.Cshowname = cchannel.Showname;
                                userchannel.Cinfo = cchannel.Info;
                                userchannel.Cphoto = cchannel.Photo;
                                userchannel.Cregion = cchannel.Region;

                                // The stored system channel is replaced rather than updated: the
                                // first row with this systemid is deleted, then the fresh one
                                // inserted.
                                string whereTree = "where systemid = " + cchannel.Id;
                                EvroRo.ek_system_channels[] cchannels = EkInitManager.Instance.selectData_ek_system_channels(whereTree);
                                if (cchannels != null)
                                {
                                    EvroRo.ek_system_channels systemchannel = cchannels[0];
                                    EkInitManager.Instance.deleteData_ek_system_channels(systemchannel);
                                }
                                EkInitManager.Instance.inseartData_ek_system_channels(cchannel);
                                EkInitManager.Instance.updateData_ek_user_channels(userchannel);

                            }

                            // The group box is shown whenever success is true, even if data or
                            // cdata is absent.
                            EkFriendGroupUserListDataSourceMgr.Get.currentChannel = userchannel;
                            EkFriendGroupUserListDataSourceMgr.Get.DoRefreshDataSource();
                            groupbox.userchannel = userchannel;
                            groupbox.showFriendGroupBox();

                        }
                        else
                        {
                            LoadingJobData ErrorJobData = new LoadingJobData(string.Empty);
                            ErrorJobData.dialogType = DialogType.FadeInOrOut;
                            ErrorJobData.PutExtra("message", "请求群列表失败!");
                            ElroLin.SceneManager.Instance.LoadingJob(ErrorJobData, null, null);
                        }
                    }
                });
                HttpManager.Instance.Post(httpData);

            });
            SceneManager.Instance.LoadingJob(loadingJobData, null, null);
        }
    }

    /// <summary>
    /// Empty here; subclasses can override it, and Start already subscribes it to the chat client,
    /// as with OnUserJoinedChannel below.
    /// </summary>
    protected virtual void OnUserLeftChannel(string channel, string user)
    {
    }

    protected virtual void OnUserJoinedChannel(string channel, string user)
    {
    }

    /// <summary>
    /// Whisper packets go to PushPrivateMessage and channel packets to PushChannelMessage; any
    /// other Type is dropped.
    /// </summary>
    protected virtual void OnMessageReceived(ChatMessagePacket packet)
    {
        switch (packet.Type)
        {
            case WhisperChatType:
                PushPrivateMessage(packet.Sender, packet.Message);
                break;
            case ChannelChatType:
                PushChannelMessage(packet);
                break;
        }
    }

    /// <summary>
    /// PushErrorMessage, PushPrivateConfirmation, PushPrivateMessage, PushInfoMessage and
    /// PushNormalMessage do nothing here; HandleCommand and HandleReceivedChannelsList report
    /// through them, so their text only appears where a subclass overrides them.
    /// </summary>
    protected virtual void PushErrorMessage(string errorMessage)
    {
    }

    protected virtual void PushPrivateConfirmation(ChatMessagePacket packet)
    {
    }

    protected virtual void PushPrivateMessage(string sender, string message)
    {
    }


    protected virtual void PushInfoMessage(string errorMessage)
    {
    }


    protected virtual void PushNormalMessage(string message)
    {
    }


    protected virtual void PushChannelMessage(ChatMessagePacket packet)
    {
        if (string.IsNullOrEmpty(packet.Head)) return;
        // Head has the nine-field layout built in OnSendClick: 0 channel id, 1 channel name, 2
        // user id, 3 name, 4 ticks, 5 level, 6 VIP, 7 job, 8 photo. Fewer fields or a non-numeric
        // channel id drop the packet.
        string[] head = packet.Head.Split('|');
        if (head.Length < 9) return;
        int channelid;
        if (!int.TryParse(head[0], out channelid)) return;
        string userid = head[2];
        string username = head[3];
        string usertime = head[4];
        int userlevel;
        // A level or VIP that fails to parse becomes 0 instead of dropping the packet.
        int.TryParse(head[5], out userlevel);
        int uservip;
        int.TryParse(head[6], out uservip);
        string userjob = head[7];
        string userphoto = head[8];

        // Packets for other channels are ignored, and so are the local user's own, because
        // showSelfMessage adds those when the send callback arrives.
        if (channelid != UserChannel.Channelid) return;
        if (Register.GetString("userid", "0").CompareTo(userid) == 0) return;

        ChatMsg chatMsg = new ChatMsg();

        chatMsg.mStatus = true;

        // A MessageType other than 10 or 11 leaves mMsgType at its default and sets no content.
        switch (packet.MessageType)
        {
            case TextMessageType:
                chatMsg.mMsgType = MsgTypeEnum.Str;
                chatMsg.mSrtMsg = packet.Message;
                break;
            case PictureMessageType:
                chatMsg.mMsgType = MsgTypeEnum.Picture;
                chatMsg.mPicMsgSpriteName = packet.Message;
                break;
        }
        // mPersonId 2 marks another user's message in friend and service chats and 0 in the other
        // chat types; own messages use 3 and 1, matching InitChatDataSource.
        if (UserChannel.Ctype == 0 || UserChannel.Ctype == 1)
        {
            chatMsg.mPersonId = 2;
        }
        else
        {
            chatMsg.mPersonId = 0;
        }
        chatMsg.mSender = username;
        chatMsg.mRandomId = packet.Sender;
        // The entry is appended to the shared list before the scroll view is told to add an item
        // and jump to the end.
        EkFriendMessageDataSourceMgr.Get.ChatMsgList.Add(chatMsg);

        EkFriendMessageScrollView ekFriendMessageScrollView = this.gameObject.GetComponent<EkFriendMessageScrollView>();
        ekFriendMessageScrollView.OnAddItemBtnClicked();
        ekFriendMessageScrollView.OnJumpBtnClicked();


    }

    protected virtual void Update()
    {
        // Nothing runs while the input field's object is inactive, so focus changes are not
        // reported then.
        if (!InputField.gameObject.activeSelf) return;

        if (InputField.isFocused != this._wasFocused)
        {
            this._wasFocused = InputField.isFocused;
            if (this.OnInputFocusChange != null)
                this.OnInputFocusChange(InputField.isFocused);
        }


        // While the field has focus, both pop panels are hidden every frame.
        if (InputField.isFocused)
        {
            messageBox.FindChildObject("popbox1").SetActive(false);
            messageBox.FindChildObject("popbox2").SetActive(false);
        }

        // Return or keypad Enter puts focus back in the field, except during the 0.2 seconds after
        // a send when _allowFocusOnEnter is false, so the Enter that sent a message does not
        // reopen the field.
        if (FocusOnEnterClick && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)))
            if (this._allowFocusOnEnter)
                InputField.ActivateInputField();

    }

    protected virtual void HandleLocalMessage(ChatMessagePacket message)
    {
        // Sends to the default channel chosen in showMessageBox; the callback shows the message
        // locally on success and on failure, with mStatus recording which.
        Msf.Client.Chat.SendToDefaultChannel(message, (successful, error) =>
        {
            showSelfMessage(message, successful);

        });
    }

    /// <summary>
    /// Slash commands: /w name text whispers, /join and /leave take a channel name, /setLocal
    /// changes the default channel, /c, /ch or /csay send to a named channel or list joined
    /// channels when given alone, and /r answers LastWhisperFrom. Unknown commands do nothing.
    /// </summary>
    protected virtual void HandleCommand(string message)
    {
        // Splitting on single spaces means a double space yields an empty part, e.g. "/w  a hi"
        // gives receiver "" and message "a hi".
        var parts = message.Split(' ');
        var command = parts[0];

        if(command == "/w")
        {
            if (parts.Length < 3)
            {
                PushErrorMessage("Invalid whisper command. Example: /w Username message");
                return;
            }
            var privateMsg = new ChatMessagePacket()
            {
                Type = WhisperChatType,
                Receiver = parts[1],
                Message = string.Join(" ", parts.Skip(2).ToArray())
            };
            Msf.Client.Chat.SendMessage(privateMsg, (successful, error) =>
            {
                if (!successful)
                    PushErrorMessage(error);
                else
                    PushPrivateConfirmation(privateMsg);
            });
        }
        else if(command == "/join")
        {
            if (parts.Length < 2)
            {
                PushErrorMessage("To join a channel, you need to provide a name: /join ChannelName");
                return;
            }
            Msf.Client.Chat.JoinChannel(parts[1], (successful, error) =>
            {
                if (successful)
                    return;
                else
                    PushErrorMessage(error);
            });
        }
        else if(command == "/leave")
        {
            if (parts.Length < 2)
            {
                PushErrorMessage("To leave a channel, you need to provide a name: /leave ChannelName");
                return;
            }
            Msf.Client.Chat.LeaveChannel(parts[1], (successful, error) =>
            {
                if (successful)
                    PushInfoMessage("Channel '" + parts[1] + "'left");
                else
                    PushErrorMessage(error);
            });
        }
        else if(command == "/setLocal")
        {
            if (parts.Length < 2)
            {
                PushErrorMessage("To set a local channel, you need to provide a channel name: /setLocal ChannelName");
                return;
            }
            Msf.Client.Chat.SetDefaultChannel(parts[1], (successful, error) =>
            {
                if (successful)
                    PushInfoMessage("Local channel set to '" + parts[1] + "'");
                else
                    PushErrorMessage("Failed to set a local channel: " + error);
            });
        }
        else if(command == "/c" ||
            command == "/ch" ||
            command == "/csay")
        {
            // A bare /c, /ch or /csay asks for the joined channels; the answer arrives in
            // HandleReceivedChannelsList.
            if (parts.Length == 1)
            {
                Msf.Client.Chat.GetMyChannels(HandleReceivedChannelsList);
                return;
            }
            if (parts.Length < 3)
            {
                PushErrorMessage("Invalid channel message command. Example: /ch ChannelName message");
                return;
            }
            var channelMsg = new ChatMessagePacket()
            {
                Type = ChannelChatType,
                Receiver = parts[1],
                Message = string.Join(" ", parts.Skip(2).ToArray())
            };
            Msf.Client.Chat.SendMessage(channelMsg, (successful, error) =>
            {
                if (!successful)
                    PushErrorMessage(error);
            });
        }
        else if(command == "/r")
        {
            // /r needs a previous whisper sender in LastWhisperFrom; every word after /r becomes
            // the message.
            if (string.IsNullOrEmpty(LastWhisperFrom))
            {
                PushErrorMessage("There's no one to reply to");
                return;
            }
            if (parts.Length < 2)
            {
                PushErrorMessage("Can't send an empty message");
                return;
            }
            var privateMsg = new ChatMessagePacket()
            {
                Type = WhisperChatType,
                Receiver = LastWhisperFrom,
                Message = string.Join(" ", parts.Skip(1).ToArray())
            };
            Msf.Client.Chat.SendMessage(privateMsg, (successful, error) =>
            {
                if (!successful)
                    PushErrorMessage(error);
                else
                    PushPrivateConfirmation(privateMsg);
            });
        }
    }

    /// <summary>
    /// A null list means the request failed and an empty one is reported as no channels; otherwise
    /// names are quoted and comma-joined, e.g. a and b give 'a', 'b'.
    /// </summary>
    protected virtual void HandleReceivedChannelsList(List<string> channels, string error)
    {
        if (channels == null)
        {
            PushErrorMessage("Channels list request failed");
            return;
        }

        if (channels.Count < 1)
        {
            PushInfoMessage("You didn't join any channels");
            return;
        }

        string str = string.Join(", ", channels.Select(c => "'" + c + "'").ToArray());

        PushInfoMessage("You're in these channels: " + str);
    }

    public virtual void OnSendClick()
    {
        // "0" is the Register default, so a missing name, job or photo goes out as an empty field,
        // while a missing userid stays "0".
        string userid = Register.GetString("userid", "0");
        string username = Register.GetString("username", "0");
        // Local clock in ticks, written as a plain decimal string.
        string usertime = DateTime.Now.Ticks.ToString();
        string userlevel = EkInitManager.Instance.UserActivity.Rolelevelid.ToString();
        string uservip = EkInitManager.Instance.UserActivity.Vip.ToString();
        string userjob = Register.GetString("userjob", "0");
        string userphoto = EkInitManager.Instance.User.Photo;
        username = (username == "0") ? string.Empty : username;
        userjob = (userjob == "0") ? string.Empty : userjob;
        userphoto = (userphoto == "0") ? string.Empty : userphoto;

        string text = InputField.text;

        // Empty input sends nothing and leaves the field and focus as they are.
        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        Debug.Log("channel type：" + UserChannel.Ctype);
        // Every Ctype builds the same head and packet; for Channelid 12, Cname lobby, userid 5,
        // empty name, level 3 and VIP 0 the head reads 12|lobby|5||ticks|3|0|job|photo, nine
        // fields in all.
        if (UserChannel.Ctype == 0)
        {
            Debug.Log("HandleLocalMessage");
            string channelid = UserChannel.Channelid + "|" + UserChannel.Cname;
            string head = channelid + "|" + userid + "|"
                  + username + "|" + usertime + "|"
                  + userlevel + "|" + uservip + "|"
                  + userjob + "|" + userphoto;

            // Receiver stays empty because HandleLocalMessage sends to the default channel, not a
            // named one.
            var globalPacket = new ChatMessagePacket() { Head = head, Type = ChannelChatType, MessageType = TextMessageType, Receiver = string.Empty, Message = text };
            HandleLocalMessage(globalPacket);

        }
        else if (UserChannel.Ctype == 1)
        {
            string channelid = UserChannel.Channelid + "|" + UserChannel.Cname;
            string head = channelid + "|" + userid + "|"
                  + username + "|" + usertime + "|"
                  + userlevel + "|" + uservip + "|"
                  + userjob + "|" + userphoto;

            var globalPacket = new ChatMessagePacket() { Head = head, Type = ChannelChatType, MessageType = TextMessageType, Receiver = string.Empty, Message = text };
            HandleLocalMessage(globalPacket);
        }
        else if (UserChannel.Ctype == 2)
        {
            Debug.Log("HandleLocalMessage");
            string channelid = UserChannel.Channelid + "|" + UserChannel.Cname;
            string head = channelid + "|" + userid + "|"
                  + username + "|" + usertime + "|"
                  + userlevel + "|" + uservip + "|"
                  + userjob + "|" + userphoto;

            var globalPacket = new ChatMessagePacket() { Head = head, Type = ChannelChatType, MessageType = TextMessageType, Receiver = string.Empty, Message = text };
            HandleLocalMessage(globalPacket);
        }
        else
        {
            string channelid = UserChannel.Channelid + "|" + UserChannel.Cname;
            string head = channelid + "|" + userid + "|"
                  + username + "|" + usertime + "|"
                  + userlevel + "|" + uservip + "|"
                  + userjob + "|" + userphoto;

            var globalPacket = new ChatMessagePacket() { Head = head, Type = ChannelChatType, MessageType = TextMessageType, Receiver = string.Empty, Message = text };
            HandleLocalMessage(globalPacket);
        }


        // The field is cleared and unfocused regardless of the send's outcome; a failed message
        // still appears, with mStatus false.
        InputField.text = string.Empty;
        InputField.DeactivateInputField();

        // Blocks Enter from refocusing the field in Update for the next 0.2 seconds.
        if (this._allowFocusOnEnter)
            StartCoroutine(DontAllowFocusOnEnter());
    }

    private void showSelfMessage(ChatMessagePacket packet, bool successful)
    {
        // Reads the head back with the layout PushChannelMessage expects, but with int.Parse, so a
        // non-numeric channel id, level or VIP throws here.
        string[] head = packet.Head.Split('|');
        int channelid = int.Parse(head[0]);
        string userid = head[2];
        string username = head[3];
        string usertime = head[4];
        int userlevel = int.Parse(head[5]);
        int uservip = int.Parse(head[6]);
        string userjob = head[7];
        string userphoto = head[8];

        ChatMsg chatMsg = new ChatMsg();

        if (successful)
        {
            chatMsg.mStatus = true;
        }
        else
        {
            chatMsg.mStatus = false;
        }

        switch (packet.MessageType)
        {
            case TextMessageType:
                chatMsg.mMsgType = MsgTypeEnum.Str;
                chatMsg.mSrtMsg = packet.Message;
                break;
            case PictureMessageType:
                chatMsg.mMsgType = MsgTypeEnum.Picture;
                chatMsg.mPicMsgSpriteName = packet.Message;
                break;
        }

        // Own messages use mPersonId 3 in friend and service chats and 1 otherwise.
        if (UserChannel.Ctype == 0 || UserChannel.Ctype == 1)
        {
            chatMsg.mPersonId = 3;
        }
        else
        {
            chatMsg.mPersonId = 1;
        }
        // An empty user name falls back to the stored randomid.
        if (!string.IsNullOrEmpty(username))
        {
            chatMsg.mSender = username;
        }
        else
        {
            chatMsg.mSender = Register.GetString("randomid", "0");
        }

        EkFriendMessageDataSourceMgr.Get.ChatMsgList.Add(chatMsg);

        EkFriendMessageScrollView ekFriendMessageScrollView = this.gameObject.GetComponent<EkFriendMessageScrollView>();
        ekFriendMessageScrollView.OnAddItemBtnClicked();
        ekFriendMessageScrollView.OnJumpBtnClicked();

    }

    /// <summary>
    /// Removes exactly the three handlers Start added.
    /// </summary>
    private void OnDestroy()
    {
        Msf.Client.Chat.MessageReceived -= OnMessageReceived;
        Msf.Client.Chat.UserJoinedChannel -= OnUserJoinedChannel;
        Msf.Client.Chat.UserLeftChannel -= OnUserLeftChannel;
    }

    /// <summary>
    /// Cleared for 0.2 seconds after each send by DontAllowFocusOnEnter; Update checks it before
    /// refocusing on Enter.
    /// </summary>
    private bool _allowFocusOnEnter = true;

    /// <summary>
    /// When switched off in the Inspector, Enter never refocuses the field from Update.
    /// </summary>
    [Header("Settings")]
    public bool FocusOnEnterClick = true;

    /// <summary>
    /// Receiver of /r; while it is empty, /r reports that there is no one to reply to.
    /// </summary>
    protected string LastWhisperFrom = string.Empty;

    /// <summary>
    /// The first assignment runs as soon as StartCoroutine is called, so the block is in place in
    /// the same frame as the send.
    /// </summary>
    protected IEnumerator DontAllowFocusOnEnter()
    {
        this._allowFocusOnEnter = false;
        yield return new WaitForSeconds(0.2f);
        this._allowFocusOnEnter = true;
    }

    protected string ToColoredText(string message, Color color)
    {
        // Wraps text in a rich-text color tag, e.g. opaque red gives
        // <color=#FF0000FF>text</color>.
        return string.Format("<color=#{0}>{1}</color>", ColorToHex(color),
            message);
    }

    /// <summary>
    /// Two uppercase hex digits per channel in RGBA order; a Color argument arrives converted to
    /// Color32, each channel scaled to 0..255, e.g. (255,0,0,255) gives FF0000FF.
    /// </summary>
    protected string ColorToHex(Color32 color)
    {
        string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2") + color.a.ToString("X2");
        return hex;
    }

    /// <summary>
    /// Toggles the extra panel popbox1 through contenbox.isAdd: when open it hides both panels and
    /// refocuses the input, when closed it shows popbox1, hides popbox2 and removes focus.
    /// </summary>
    public void OnAddButtonClick()
    {

        Debug.Log("OnAddButtonClick");
        InputfieldSlideScreen contenbox = messageBox.FindChildObject<InputfieldSlideScreen>("contentbox");
        InputfieldFocused inputfieldFocused = InputField.transform.GetComponent<InputfieldFocused>();
        // isShow is set on every press so OnMessageBoxClicked knows there is something to
        // collapse.
        contenbox.isShow = true;
        if (contenbox.isAdd)
        {
            contenbox.isAdd = false;
            messageBox.FindChildObject("popbox2").SetActive(false);
            messageBox.FindChildObject("popbox1").SetActive(false);
            contenbox.InputFieldActive = true;
            InputField.ActivateInputField();

        }
        else
        {
            messageBox.FindChildObject("popbox2").SetActive(false);
            messageBox.FindChildObject("popbox1").SetActive(true);
            contenbox.isAdd = true;
            InputField.DeactivateInputField();
        }
    }


    /// <summary>
    /// Same toggle for the emoji panel popbox2 through isEmoji; Image1 and Image2 are swapped so
    /// the button shows one image while the panel is closed and the other while it is open.
    /// </summary>
    public void OnEmojiButtonClick()
    {
        Debug.Log("OnEmojiButtonClick");
        InputfieldSlideScreen contenbox = messageBox.FindChildObject<InputfieldSlideScreen>("contentbox");
        contenbox.isShow = true;
        if (contenbox.isEmoji)
        {
            emojiObject.FindChildObject("Image1").SetActive(true);
            emojiObject.FindChildObject("Image2").SetActive(false);
            messageBox.FindChildObject("popbox1").SetActive(false);
            messageBox.FindChildObject("popbox2").SetActive(false);
            contenbox.isEmoji = false;
            InputField.ActivateInputField();

        }
        else
        {
            emojiObject.FindChildObject("Image1").SetActive(false);
            emojiObject.FindChildObject("Image2").SetActive(true);
            messageBox.FindChildObject("popbox1").SetActive(false);
            messageBox.FindChildObject("popbox2").SetActive(true);
            contenbox.isEmoji = true;
            InputField.DeactivateInputField();

        }

    }

    public void OnVoiceButtonClick()
    {

    }

    /// <summary>
    /// Collapses both pop panels and the emoji and extra states only while isShow is set. MoveOut
    /// also calls it so the box closes clean.
    /// </summary>
    public void OnMessageBoxClicked()
    {
        InputfieldSlideScreen contenbox = messageBox.FindChildObject<InputfieldSlideScreen>("contentbox");

        Debug.Log("OnMessageBoxClicked:" + contenbox.isShow);
        // With isShow false nothing has opened since the last collapse, so a tap leaves focus and
        // panels untouched.
        if (contenbox.isShow)
        {
            emojiObject.FindChildObject("Image1").SetActive(true);
            emojiObject.FindChildObject("Image2").SetActive(false);
            contenbox.isEmoji = false;
            contenbox.isAdd = false;
            InputField.DeactivateInputField();
            messageBox.FindChildObject("popbox1").SetActive(false);
            messageBox.FindChildObject("popbox2").SetActive(false);
            contenbox.isShow = false;


        }
    }

    public void showMessageBox()
    {
        Debug.Log("EkFriendMessageBox");
        // The open chat's channel is the one HandleLocalMessage sends to. A blocked chat's (Enable 1)
        // is left again at once, so nothing of it arrives and nothing typed there is sent anywhere.
        Msf.Client.Chat.SetDefaultChannel(userchannel.Channelid.ToString(), null);
        if (userchannel.Enable == 1) Msf.Client.Chat.LeaveChannel(userchannel.Channelid.ToString(), null);
        // reset runs after the channel calls so the title and labels match userchannel before the
        // box slides in with no delay.
        reset();
        StartCoroutine(MoveIn(messageBox, 0f));
    }

    public void hiddenMessageBox()
    {
        StartCoroutine(MoveOut(messageBox));
    }

    IEnumerator MoveIn(GameObject box, float time)
    {
        yield return new WaitForSeconds(time);
        GEAnim anim = box.GetComponent<GEAnim>();

        anim.Reset();

        anim.MoveIn(eGUIMove.SelfAndChildren);

        // ShowFinishDone is called right after the move is started, not when it ends; MoveOut
        // instead waits for AnimDone.
        if (ShowFinishDone != null)
        {
            ShowFinishDone();
        }
        
    }


    IEnumerator MoveOut(GameObject box)
    {
        // Starts one frame after hiddenMessageBox is called.
        yield return null;
        GEAnim anim = box.GetComponent<GEAnim>();
        // AnimDone is replaced on each call and runs when the move-out ends: panels are collapsed
        // first, then CloseFinishDone is called.
        anim.AnimDone = new GEAnim.AnimDoneDelegate(() =>
        {
            OnMessageBoxClicked();
            if (CloseFinishDone != null)
            {
                CloseFinishDone();
            }
        });
        anim.MoveOut(eGUIMove.SelfAndChildren);
    }


}
