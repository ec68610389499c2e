/*
 * Drives one member card. resetBox copies the user's profile, remark, role and channel state from
 * friendData into the EkFriendItem on contentDetailBox and picks which action rows show. The
 * button listeners wired in Awake lead to a remark box, a friend request, removal from the group
 * or the chat view. The block slider is listened to only while the card is enabled. A slider
 * change that differs from the channel's Enable posts an update, then leaves or rejoins the
 * channel. Each server action is posted from a LoadingJob callback, closes the dialog through
 * SceneManager.Close and reports its outcome with fading messages.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;
using ElroLin;



/// <summary>
/// Card for one group member: profile, remark, the block slider for the card's channel (mData), and
/// actions chosen by resetBox. friendData must hold mUser as ek_users, mData as ek_user_channels
/// and mRole as ek_role_level. mFriend is null for a member who is no friend.
/// </summary>
public class EkFriendGroupUserDetailBox : MonoBehaviour

{

    [SerializeField] private GameObject detailBox;

    public GameObject contentDetailBox;



    /// <summary>
    /// Must be set before resetBox or any button is used. The actions read it at click time, so
    /// replacing it retargets every action.
    /// </summary>
    public ElroLin.ItemData friendData;



    /// <summary>
    /// Last slider state as 0 or 1. It is written by blackOnValueChanged and compared with the
    /// channel's Enable.
    /// </summary>
    private int isblack;



    public delegate void FinishDelegate();

    private FinishDelegate mFinishDone;

    public FinishDelegate FinishDone

    {

        set

        {

            mFinishDone = value;

        }

        get

        {

            return mFinishDone;

        }

    }



    private static EkFriendMessageBox.FinishDelegate bfi;



    /// <summary>
    /// Awake runs once, so button listeners are added a single time and stay for the life of the
    /// component. The slider listener instead follows enable and disable.
    /// </summary>
    void Awake()

    {

        EkFriendItem item = contentDetailBox.GetComponent<EkFriendItem>();

        EkFriendGroupBarBox barbox = item.blackSlider.gameObject.GetComponent<EkFriendGroupBarBox>();



        item.markButton.onClick.AddListener(() =>
        {

            markButtonClick();

        });



        item.sendButton.onClick.AddListener(() =>
        {

            sendButtonClick();

        });



        item.addButton.onClick.AddListener(() =>
        {

            addButtonClick();

        });



        item.removeButton.onClick.AddListener(() =>
        {

            removeButtonClick();

        });

    }



    void OnEnable()

    {

        EkFriendItem item = contentDetailBox.GetComponent<EkFriendItem>();

        // The slider listener lives only while the card is enabled. OnDisable removes every
        // listener on onValueChanged, so repeated enable cycles do not stack calls.
        item.blackSlider.onValueChanged.AddListener((float arg0) =>
        {

            blackOnValueChanged();

        });

    }



    void OnDisable()

    {

        EkFriendItem item = contentDetailBox.GetComponent<EkFriendItem>();

        item.blackSlider.onValueChanged.RemoveAllListeners();

    }



    void Start()

    {

        Debug.Log("EkFriendDetailBox Start");

        detailBox.SetActive(true);

    }



    /// <summary>
    /// type chooses the action rows after all five are hidden. 1 shows none, 2 shows add friend, 3
    /// shows banner and remove from group, and 4 shows banner, add friend and remove from group.
    /// Any other value also shows none.
    /// </summary>
    public void resetBox(int type)

    {
        // The as casts give null on a different type. user, userchannel and rolelevel are read
        // with no null check, so friendData must carry those types, while friend may be null.
        EvroRo.ek_users user = friendData.mUser as EvroRo.ek_users;
        EvroRo.ek_user_friends friend = friendData.mFriend as EvroRo.ek_user_friends;
        EvroRo.ek_user_channels userchannel = friendData.mData as EvroRo.ek_user_channels;
        EvroRo.ek_role_level rolelevel = friendData.mRole as EvroRo.ek_role_level;


        EkFriendItem item = contentDetailBox.GetComponent<EkFriendItem>();



        EkInitManager.Instance.processUserFace(user.Photo, item.faceImage.gameObject);



        item.usernameText.text = user.Username;

        // Remark example: Username u1 with Fmark m gives u1(m). With no friend, or an empty Fmark,
        // the text stays u1.
        if (friend != null)

        {

            if (!string.IsNullOrEmpty(friend.Fmark))

            {

                item.usernameText.text = user.Username + "(" + friend.Fmark + ")";

            }

        }



        // Concatenating with an empty string turns Randomid into text.
        item.xuehaoText.text = user.Randomid + "";

        item.jueseText.text = rolelevel.Title;

        item.shenfenText.text = user.Job;

        // The parts are joined with single spaces, so an empty City gives two spaces between
        // Province and Region.
        item.regionText.text = user.Province + " " + user.City + " " + user.Region;

        item.schoolText.text = user.School;

        item.infoText.text = user.Info;



        EkFriendGroupBarBox barbox = item.blackSlider.gameObject.GetComponent<EkFriendGroupBarBox>();



        // With the card enabled, setting the value fires blackOnValueChanged. isblack then equals
        // Enable, so no request is sent.
        if (userchannel.Enable == 1)
        {

            item.blackSlider.value = 1;
        }
        else
        {

            // Any Enable value other than 1 maps the slider to 0.
            item.blackSlider.value = 0;
        }





        // Every action row is hidden first, so a card reused with a different type shows none of
        // the rows left over from before.
        item.banner.SetActive(false);

        item.black.SetActive(false);

        item.addFriend.SetActive(false);

        item.sendMessage.SetActive(false);

        item.removegroup.SetActive(false);


        if (type == 1)
        {



        }

        if (type == 2)
        {

            item.addFriend.SetActive(true);

        }

        if (type == 3)
        {

            item.banner.SetActive(true);

            item.removegroup.SetActive(true);

        }

        if (type == 4)
        {

            item.banner.SetActive(true);

            item.addFriend.SetActive(true);

            item.removegroup.SetActive(true);

        }
    }



    public void showFriendDetailBox()

    {

        Debug.Log("EkFriendDetailBox");

        StartCoroutine(MoveIn(detailBox, 0.0f));

    }



    public void hiddenFriendDetailBox()

    {

        StartCoroutine(MoveOut(detailBox));

    }



    IEnumerator MoveIn(GameObject box, float time)

    {

        yield return new WaitForSeconds(time);

        GEAnim anim = box.GetComponent<GEAnim>();

        anim.Reset();

        anim.MoveIn(eGUIMove.SelfAndChildren);

    }



    IEnumerator MoveOut(GameObject box)

    {

        yield return null;

        GEAnim anim = box.GetComponent<GEAnim>();

        anim.AnimDone = () =>

        {

            if (FinishDone != null)

            {

                FinishDone();

            }

        };

        anim.MoveOut(eGUIMove.SelfAndChildren);

    }



    public void markButtonClick()

    {

        // EkFriendMarkBox must sit on this same GameObject. It receives the same friendData before
        // it is shown.
        EkFriendMarkBox markBox = gameObject.GetComponent<EkFriendMarkBox>();

        markBox.friendData = friendData;

        markBox.showFriendMarkBox();

    }



    public void sendButtonClick()

    {

        sendMessage();

    }



    public void addButtonClick()

    {

        addFriend();

    }



    public void removeButtonClick()

    {

        removeGroupFriend();

    }



    /// <summary>
    /// Maps the slider to two states and shows the matching background. A value of exactly 0 gives
    /// isblack 0 with bg1, and any other value gives 1 with bg2. Example: the channel's Enable is 0
    /// and the user drags to 1, so isblack becomes 1, which differs, and blackFriend(1) is posted.
    /// A value that already matches Enable sends nothing.
    /// </summary>
    public void blackOnValueChanged()

    {

        EkFriendItem item = contentDetailBox.GetComponent<EkFriendItem>();

        EkFriendGroupBarBox barbox = item.blackSlider.gameObject.GetComponent<EkFriendGroupBarBox>();

        barbox.bg1.SetActive(false);

        barbox.bg2.SetActive(false);



        if (item.blackSlider.value == 0)

        {

            isblack = 0;

            barbox.bg1.SetActive(true);

        }

        else

        {

            isblack = 1;

            barbox.bg2.SetActive(true);

        }



        Debug.Log("blackOnValueChanged:" + isblack);



        EvroRo.ek_user_channels userchannel = friendData.mData as EvroRo.ek_user_channels;

        if (userchannel.Enable != isblack)

        {

            blackFriend(isblack);

        }



    }



    /// <summary>
    /// Shows a wait dialog, then posts chat/updateuserchannel, setting column enable to value on
    /// the card's channel (friendData.mData), the one updated and left or joined below.
    /// </summary>
    void blackFriend(int value)

    {

        EvroRo.ek_user_friends friend = friendData.mFriend as EvroRo.ek_user_friends;
        EvroRo.ek_user_channels channel = friendData.mData as EvroRo.ek_user_channels;

        // task is built and run at once. The request itself is posted from the job's
        // finishedDelegate, so it starts only when the loading job calls back.
        System.Action task = () =>

        {

            LoadingJobData job = new LoadingJobData(string.Empty);

            job.PutExtra("message", "请稍等...");

            job.finishedDelegate = delegate (List<object> obj, LoadingJobController loadingJob)
            {



                List<string> fullPath = new List<string>();

                fullPath.Add(EkInitManager.Instance.BaseServerUrl);

                fullPath.Add("chat");

                fullPath.Add("updateuserchannel");



                Dictionary<string, string> datas = new Dictionary<string, string>();

                // The acting user comes from the stored userid, falling back to "0" when none is
                // stored.
                datas.Add("userid", ElroLin.Register.GetString("userid", "0"));

                datas.Add("channelid", "" + channel.Channelid);

                datas.Add("rowname", "enable");

                // value is sent as text, so 1 becomes "1".
                datas.Add("value", "" + value);



                Dictionary<string, string> headers = new Dictionary<string, string>();

                headers.Add("Content-Type", "application/json");



                string url = ElroLin.Http.CreateURL(fullPath);



                ElroLin.HttpData data = new ElroLin.HttpData(url);

                data.headers = headers;

                data.datas = datas;

                data.popUp = false;

                data.finishedDelegate = delegate (UnityEngine.Networking.UnityWebRequest www)
                {



                    // The wait dialog is closed first on every outcome, before any message is
                    // shown.
                    ElroLin.SceneManager.Instance.Close();



                    // A null request is reported as a timeout and an errored one as a connection
                    // failure. Neither changes the channel data.
                    if (www == null)
                    {

                        LoadingJobData job1 = new LoadingJobData(string.Empty);

                        job1.dialogType = DialogType.FadeInOrOut;

                        job1.PutExtra("message", "连接服务器超时！");

                        ElroLin.SceneManager.Instance.LoadingJob(job1);

                        return;

                    }



                    if (www.isError)
                    {

                        LoadingJobData job1 = new LoadingJobData(string.Empty);

                        job1.dialogType = DialogType.FadeInOrOut;

                        job1.PutExtra("message", "连接服务器失败！");

                        ElroLin.SceneManager.Instance.LoadingJob(job1);

                        return;

                    }



                    Debug.Log(www.downloadHandler.text);



                    IDictionary dic = ElroLin.JsonUtil.FromJson(www.downloadHandler.text);



                    // The reply must hold a success field whose text bool.Parse accepts (true or
                    // false in any letter case); otherwise bool.Parse throws here.
                    bool success = bool.Parse(dic["success"].ToString());



                    if (success)
                    {

                        // Enable is updated on the channel object held in friendData before
                        // saving, so later slider changes compare against the new value. value 1
                        // then leaves the channel, and 0 joins it again.
                        channel.Enable = value;

                        EkInitManager.Instance.updateData_ek_user_channels(channel);



                        if (value == 1)
                        {

                            EkInitManager.Instance.leaveChannel(channel);

                        }
                        else
                        {

                            EkInitManager.Instance.joinNewChannel(channel);

                        }



                    }
                    else
                    {

                        // On a refused update Enable, the stored data and the channel membership
                        // are all left as they were.
                        LoadingJobData job1 = new LoadingJobData(string.Empty);

                        job1.dialogType = DialogType.FadeInOrOut;

                        job1.PutExtra("message", "拉黑好友失败！");

                        ElroLin.SceneManager.Instance.LoadingJob(job1);

                        return;

                    }


                };

                ElroLin.HttpManager.Instance.Post(data);


            };



            ElroLin.SceneManager.Instance.LoadingJob(job);
        };



        task();
    }



    /// <summary>
    /// Posts chat/updateuserchannel setting visible 1 on the shown member's row of the group's
    /// channel, which takes the member out of the group, and reports the outcome.
    /// </summary>
    void removeGroupFriend()

    {

        EvroRo.ek_users user = friendData.mUser as EvroRo.ek_users;
        EvroRo.ek_user_channels channel = friendData.mData as EvroRo.ek_user_channels;

        System.Action task = () =>

        {

            LoadingJobData job = new LoadingJobData(string.Empty);

            job.PutExtra("message", "请稍等...");

            job.finishedDelegate = delegate (List<object> obj, LoadingJobController loadingJob)
            {



                List<string> fullPath = new List<string>();

                fullPath.Add(EkInitManager.Instance.BaseServerUrl);

                fullPath.Add("chat");

                fullPath.Add("updateuserchannel");



                Dictionary<string, string> datas = new Dictionary<string, string>();

                // The member's row of the group's channel is taken off (visible 1), as a member
                // quitting does.
                datas.Add("userid", "" + user.Id);

                datas.Add("channelid", "" + channel.Channelid);

                datas.Add("rowname", "visible");

                // The value is fixed at "1". This action never writes any other value to visible.
                datas.Add("value", "1");



                Dictionary<string, string> headers = new Dictionary<string, string>();

                headers.Add("Content-Type", "application/json");



                string url = ElroLin.Http.CreateURL(fullPath);



                ElroLin.HttpData data = new ElroLin.HttpData(url);

                data.headers = headers;

                data.datas = datas;

                data.popUp = false;

                data.finishedDelegate = delegate (UnityEngine.Networking.UnityWebRequest www)
                {



                    ElroLin.SceneManager.Instance.Close();



                    if (www == null)
                    {

                        LoadingJobData job1 = new LoadingJobData(string.Empty);

                        job1.dialogType = DialogType.FadeInOrOut;

                        job1.PutExtra("message", "连接服务器超时！");

                        ElroLin.SceneManager.Instance.LoadingJob(job1);

                        return;

                    }



                    if (www.isError)
                    {

                        LoadingJobData job1 = new LoadingJobData(string.Empty);

                        job1.dialogType = DialogType.FadeInOrOut;

                        job1.PutExtra("message", "连接服务器失败！");

                        ElroLin.SceneManager.Instance.LoadingJob(job1);

                        return;

                    }



                    Debug.Log(www.downloadHandler.text);



                    IDictionary dic = ElroLin.JsonUtil.FromJson(www.downloadHandler.text);



                    bool success = bool.Parse(dic["success"].ToString());



                    // Success only shows a message. No local data is changed here.
                    if (success)
                    {

                        LoadingJobData job1 = new LoadingJobData(string.Empty);

                        job1.dialogType = DialogType.FadeInOrOut;

                        job1.PutExtra("message", "已移出群！");

                        ElroLin.SceneManager.Instance.LoadingJob(job1);



                    }
                    else
                    {

                        LoadingJobData job1 = new LoadingJobData(string.Empty);

                        job1.dialogType = DialogType.FadeInOrOut;

                        job1.PutExtra("message", "移出群失败！");

                        ElroLin.SceneManager.Instance.LoadingJob(job1);

                        return;

                    }


                };

                ElroLin.HttpManager.Instance.Post(data);


            };



            ElroLin.SceneManager.Instance.LoadingJob(job);
        };



        task();
    }



    /// <summary>
    /// Posts chat/addfriendmessage from the stored userid to the shown member's Id, with the same
    /// wait dialog and timeout, error and refusal handling as the other requests. It reports sent
    /// or failed with a fading message and changes no local data.
    /// </summary>
    void addFriend()

    {
        EvroRo.ek_users user = friendData.mUser as EvroRo.ek_users;

        System.Action task = () =>

        {

            LoadingJobData job = new LoadingJobData(string.Empty);

            job.PutExtra("message", "请稍等...");

            job.finishedDelegate = delegate (List<object> obj, LoadingJobController loadingJob)
                {



                    List<string> fullPath = new List<string>();

                    fullPath.Add(EkInitManager.Instance.BaseServerUrl);

                    fullPath.Add("chat");

                    fullPath.Add("addfriendmessage");



                    Dictionary<string, string> datas = new Dictionary<string, string>();

                    datas.Add("userid", ElroLin.Register.GetString("userid", "0"));

                    datas.Add("friendid", "" + user.Id);



                    Dictionary<string, string> headers = new Dictionary<string, string>();

                    headers.Add("Content-Type", "application/json");



                    string url = ElroLin.Http.CreateURL(fullPath);



                    ElroLin.HttpData data = new ElroLin.HttpData(url);

                    data.headers = headers;

                    data.datas = datas;

                    data.popUp = false;

                    data.finishedDelegate = delegate (UnityEngine.Networking.UnityWebRequest www)
                    {



                        ElroLin.SceneManager.Instance.Close();



                        if (www == null)
                        {

                            LoadingJobData job1 = new LoadingJobData(string.Empty);

                            job1.dialogType = DialogType.FadeInOrOut;

                            job1.PutExtra("message", "连接服务器超时！");

                            ElroLin.SceneManager.Instance.LoadingJob(job1);

                            return;

                        }



                        if (www.isError)
                        {

                            LoadingJobData job1 = new LoadingJobData(string.Empty);

                            job1.dialogType = DialogType.FadeInOrOut;

                            job1.PutExtra("message", "连接服务器失败！");

                            ElroLin.SceneManager.Instance.LoadingJob(job1);

                            return;

                        }



                        Debug.Log(www.downloadHandler.text);



                        IDictionary dic = ElroLin.JsonUtil.FromJson(www.downloadHandler.text);



                        bool success = bool.Parse(dic["success"].ToString());



                        if (success)
                        {

                            LoadingJobData job1 = new LoadingJobData(string.Empty);

                            job1.dialogType = DialogType.FadeInOrOut;

                            job1.PutExtra("message", "已发送好友申请！");

                            ElroLin.SceneManager.Instance.LoadingJob(job1);



                        }
                        else
                        {

                            LoadingJobData job1 = new LoadingJobData(string.Empty);

                            job1.dialogType = DialogType.FadeInOrOut;

                            job1.PutExtra("message", "申请好友失败！");

                            ElroLin.SceneManager.Instance.LoadingJob(job1);

                            return;

                        }


                    };

                    ElroLin.HttpManager.Instance.Post(data);


                };



            ElroLin.SceneManager.Instance.LoadingJob(job);
        };



        task();
    }



    /// <summary>
    /// Fetches the channel's messages from chat/getchatmessage into the local store, then opens the
    /// chat through showMessageBox. The job has an empty message and nextScenePopUp set. The job is
    /// left open here and closed inside showMessageBox.
    /// </summary>
    void sendMessage()

    {

        EvroRo.ek_user_channels userchannel = friendData.mData as EvroRo.ek_user_channels;



        LoadingJobData job = new LoadingJobData(string.Empty);

        job.PutExtra("message", string.Empty);

        job.finishedDelegate = delegate (List<object> obj, LoadingJobController job1)
        {



            List<string> fullPath = new List<string>();

            fullPath.Add(EkInitManager.Instance.BaseServerUrl);

            fullPath.Add("chat");

            fullPath.Add("getchatmessage");



            Dictionary<string, string> datas = new Dictionary<string, string>();

            datas.Add("channelid", "" + userchannel.Channelid);



            Dictionary<string, string> headers = new Dictionary<string, string>();

            headers.Add("Content-Type", "application/json");



            string url = ElroLin.Http.CreateURL(fullPath);



            ElroLin.HttpData data = new ElroLin.HttpData(url);

            data.headers = headers;

            data.datas = datas;

            data.popUp = false;

            data.finishedDelegate = delegate (UnityEngine.Networking.UnityWebRequest www)
            {


                // On a null, errored or unsuccessful reply the fetch is skipped, but
                // showMessageBox still runs, so the chat opens with whatever is already stored.
                if (www != null && !www.isError)
                {

                    Debug.Log(www.downloadHandler.text);



                    IDictionary dic = ElroLin.JsonUtil.FromJson(www.downloadHandler.text);

                    int userid = int.Parse(ElroLin.Register.GetString("userid", "0"));



                    // A reply whose data is missing or null also stores nothing. data is treated
                    // as a list of message objects.
                    if (bool.Parse(dic["success"].ToString()) && dic["data"] != null)

                    {

                        IList messages = dic["data"] as IList;

                        for (int i = 0; i < messages.Count; i++)

                        {

                            IDictionary json = messages[i] as IDictionary;



                            EvroRo.ek_user_channel_message message = ElroLin.JsonUtil.FromJson<EvroRo.ek_user_channel_message>(json);

                            // Systemid keeps the server Id, and a message is inserted only when
                            // the systemid lookup returns null, so fetching the same channel twice
                            // adds no copies. Example: server Id 42 already stored with systemid
                            // 42 is skipped.
                            message.Systemid = message.Id;

                            string strCmd =
                                "Where systemid = " + message.Id;

                            EvroRo.ek_user_channel_message[] stored = EkInitManager.Instance.selectData_ek_user_channel_message(strCmd);

                            if (stored == null)
                            {

                                EkInitManager.Instance.inseartData_ek_user_channel_message(message);

                            }

                        }

                        Debug.Log("ok");

                    }

                }



                showMessageBox();



            };

            ElroLin.HttpManager.Instance.Post(data);





        };

        job.nextScenePopUp = true;

        ElroLin.SceneManager.Instance.LoadingJob(job);

    }



    /// <summary>
    /// The order matters: the data source gets the channel before InitChatDataSource, and the list
    /// view is refreshed after that so it shows this channel's messages.
    /// </summary>
    public void showMessageBox()
    {

        EvroRo.ek_user_channels userchannel = friendData.mData as EvroRo.ek_user_channels;

        EvroRo.ek_user_friends friend = friendData.mFriend as EvroRo.ek_user_friends;



        EkFriendMessageDataSourceMgr.Get.userchannel = userchannel;

        EkFriendMessageDataSourceMgr.Get.InitChatDataSource();



        Debug.Log("firend list :" + EkFriendMessageDataSourceMgr.Get.ChatMsgList.Count);



        // The scroll view and message box are taken from the GameObject of
        // EkFriendListDataSourceMgr.Get, not from this card, so both components must be there.
        EkFriendMessageScrollView messageScrollView = EkFriendListDataSourceMgr.Get.gameObject.GetComponent<EkFriendMessageScrollView>();

        messageScrollView.refreshListView();

        messageScrollView.OnJumpBtnClicked();



        EkFriendMessageBox messageBox = EkFriendListDataSourceMgr.Get.gameObject.GetComponent<EkFriendMessageBox>();

        messageBox.UserChannel = userchannel;

        messageBox.itemData = friendData;



        // The scroll view jumps once before the box opens and again when the box has finished
        // showing. Closing only logs.
        messageBox.ShowFinishDone = () =>
            {

                Debug.Log("FriendMessageBox ShowFinishDone");

                messageScrollView.OnJumpBtnClicked();

            };



        messageBox.CloseFinishDone = () =>
            {

                Debug.Log("FriendMessageBox CloseFinishDone");

            };



        // Closes the open SceneManager dialog, which is the loading job when this is reached from
        // sendMessage, before the message box opens.
        ElroLin.SceneManager.Instance.Close();



        messageBox.showMessageBox();

    }

}
