/*
 * Shows a friend or group member's profile card, picks which action rows it shows, and runs the
 * card's server actions. resetBox fills the EkFriendItem on contentDetailBox from friendData,
 * whose four slots are cast to user, friend, channel and role records. showFriendDetailBox and
 * hiddenFriendDetailBox animate the panel in and out, and the hide fires FinishDone when it ends.
 * The buttons and the block slider lead to actions that each open a waiting dialog, post to a chat
 * endpoint from inside that dialog's finished callback, then close it and report the outcome.
 * Sending a message first pulls the channel's messages into the local store and then opens the
 * chat box, even if that fetch fails.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ElroLin;
using EvroRo;
using System;
using System.Xml.Serialization;
using UnityEngine.Networking;
using DG.Tweening;
using System.Text;

public class EkFriendDetailBox : MonoBehaviour {

  [SerializeField] private GameObject detailBox = null;
  /// <summary>
  /// Must carry an EkFriendItem; every method here reaches the card's widgets through GetComponent
  /// on this object.
  /// </summary>
  public GameObject contentDetailBox = null;

  /// <summary>
  /// Must be set before resetBox or any action runs; its mUser, mFriend, mData and mRole are cast
  /// with as, so a slot of another type becomes null and the first member access on it throws.
  /// </summary>
  public ItemData friendData;

  /// <summary>
  /// Last state read from blackSlider: 0 when the slider sits at 0, 1 for any other value; it is
  /// compared against the channel's Enable to decide whether to post.
  /// </summary>
  int isblack;

  //完成关闭回调
  public delegate void FinishDelegate();
  private FinishDelegate mFinishDone;
  /// <summary>
  /// Invoked from the MoveOut animation's AnimDone once the panel has slid out; it may be left
  /// null.
  /// </summary>
  public FinishDelegate FinishDone
  {
    get { return mFinishDone; }
    set { mFinishDone = value; }
  }

  /// <summary>
  /// Button listeners are added once for the object's life here, while the slider listener follows
  /// enable state in OnEnable and OnDisable so it is not stacked on each re-enable.
  /// </summary>
  void Awake () {
    EkFriendItem item = contentDetailBox.GetComponent<EkFriendItem> ();
    EkFriendGroupBarBox barBox = item.blackSlider.gameObject.GetComponent<EkFriendGroupBarBox> ();

    item.markButton.onClick.AddListener (() => {
      markButtonClick ();
    });
    item.sendButton.onClick.AddListener (() => {
      sendButtonClick ();
    });
    item.addButton.onClick.AddListener (() => {
      addButtonClick ();
    });

    item.removeButton.onClick.AddListener (() => {
      removeButtonClick ();
    });
  }
  void OnEnable () {
    EkFriendItem item = contentDetailBox.GetComponent<EkFriendItem> ();
    item.blackSlider.onValueChanged.AddListener ((float a) => {
      blackOnValueChanged ();
    });
  }
  void OnDisable () {
    EkFriendItem item = contentDetailBox.GetComponent<EkFriendItem> ();
    // RemoveAllListeners also drops any slider listener registered elsewhere, not only the one
    // added in OnEnable.
    item.blackSlider.onValueChanged.RemoveAllListeners ();
  }

  void Start () {
    Debug.Log ("EkFriendDetailBox Start");
    detailBox.SetActive (true);
  }

  /// <summary>
  /// type selects the action rows: 1 shows block and send, 2 shows add, 3 shows banner, block, send
  /// and remove, 4 shows banner, add and remove; any other value leaves all five hidden.
  /// </summary>
  public void resetBox (int type) {
    ek_users user = friendData.mUser as ek_users;
    ek_user_friends friend = friendData.mFriend as ek_user_friends;
    ek_user_channels userchanel = friendData.mData as ek_user_channels;
    ek_role_level role = friendData.mRole as ek_role_level;

    EkFriendItem item = contentDetailBox.GetComponent<EkFriendItem> ();
    EkInitManager.Instance.processUserFace (user.Photo, item.faceImage.gameObject);

    item.usernameText.text = user.Username;
    // With Username "abc" and Fmark "x" the name reads "abc(x)"; an empty or null mark shows the
    // bare name.
    if (!string.IsNullOrEmpty (friend.Fmark)) {
      item.usernameText.text = user.Username + "(" + friend.Fmark + ")";
    }
    item.xuehaoText.text = "" + user.Randomid;
    item.jueseText.text = role.Title;
    item.shenfenText.text = user.Job;
    item.regionText.text = user.Province + " " + user.City + " " + user.Region;
    item.schoolText.text = user.School;
    item.infoText.text = user.Info;

    EkFriendGroupBarBox barBox = item.blackSlider.gameObject.GetComponent<EkFriendGroupBarBox> ();

    // Enable 1 puts the slider at 1 and anything else puts it at 0. If this changes the value
    // while the component is enabled, blackOnValueChanged runs and derives the same 0 or 1. For a
    // stored 0 or 1 that matches Enable, so nothing is posted.
    if (userchanel.Enable == 1) {
      item.blackSlider.value = 1;
    } else {
      item.blackSlider.value = 0;
    }

    // All rows are hidden first so a box reused with a different type keeps no rows from the
    // previous call.
    item.banner.SetActive (false);
    item.black.SetActive (false);
    item.addFriend.SetActive (false);
    item.sendMessage.SetActive (false);
    item.removegroup.SetActive (false);

    if (type == 1) {
      item.black.SetActive (true);
      item.sendMessage.SetActive (true);
    }
    if (type == 2) {
      item.addFriend.SetActive (true);
    }
    if (type == 3) {
      item.banner.SetActive (true);
      item.black.SetActive (true);
      item.sendMessage.SetActive (true);
      item.removegroup.SetActive (true);
    }
    if (type == 4) {
      item.banner.SetActive (true);
      item.addFriend.SetActive (true);
      item.removegroup.SetActive (true);
    }
  }

  //响应消息框显示 显示
  public void showFriendDetailBox () {
    Debug.Log ("EkFriendDetailBox");
    StartCoroutine (MoveIn (detailBox, (0.0f)));
  }
  //响应消息框显示 隐藏
  public void hiddenFriendDetailBox () {
    StartCoroutine (MoveOut (detailBox));
  }

  /// <summary>
  /// time is a delay in seconds before the slide-in; Reset runs before MoveIn on each showing.
  /// </summary>
  IEnumerator MoveIn (GameObject box, float time) {
    yield return new WaitForSeconds (time);
    GEAnim anim = box.GetComponent<GEAnim> ();
    anim.Reset ();
    anim.MoveIn (eGUIMove.SelfAndChildren);
  }
  /// <summary>
  /// Waits one frame, then hooks AnimDone to FinishDone before the slide-out starts, so the
  /// callback is in place when the animation ends.
  /// </summary>
  IEnumerator MoveOut (GameObject box) {
    yield return null;
    GEAnim anim = box.GetComponent<GEAnim> ();
    anim.AnimDone = () => {
      if (FinishDone != null) {
        FinishDone ();
      }
    };
    anim.MoveOut (eGUIMove.SelfAndChildren);
  }

  public void markButtonClick () {
    // The mark box is expected on this same GameObject; it gets the same friendData so its edit
    // targets this friend.
    EkFriendMarkBox markBox = base.gameObject.GetComponent<EkFriendMarkBox> ();
    markBox.friendData = friendData;
    markBox.showFriendMarkBox ();
  }
  public void sendButtonClick () {
    sendMessage ();
  }
  public void addButtonClick () {
    addFriend ();
  }
  public void removeButtonClick () {
    removeGroupFriend ();
  }

  /// <summary>
  /// bg1 and bg2 are both hidden and then one is shown, bg1 for 0 and bg2 otherwise, so exactly one
  /// background matches the slider.
  /// </summary>
  public void blackOnValueChanged () {
    EkFriendItem item = contentDetailBox.GetComponent<EkFriendItem> ();

    EkFriendGroupBarBox barBox = item.blackSlider.gameObject.GetComponent<EkFriendGroupBarBox> ();
    barBox.bg1.SetActive (false);
    barBox.bg2.SetActive (false);

    if (item.blackSlider.value == 0) {
      isblack = 0;
      barBox.bg1.SetActive (true);
    } else {
      isblack = 1;
      barBox.bg2.SetActive (true);
    }

    Debug.Log ("blackOnValueChanged:" + isblack);

    ek_user_channels userchanel = friendData.mData as ek_user_channels;
    // A request is sent only when the slider differs from the stored Enable, so updates that
    // already match send nothing.
    if (userchanel.Enable != isblack) {
      blackFriend (isblack);
    }
  }

  /// <summary>
  /// value 1 blocks and 0 unblocks. On server success Enable is set to value and saved locally, and
  /// the client leaves the channel for 1 or joins it again for 0; on failure neither Enable nor
  /// channel membership changes.
  /// </summary>
  void blackFriend (int value) {
    ek_user_friends friend = friendData.mFriend as ek_user_friends;
    ek_user_channels userchanel = friendData.mData as ek_user_channels;

    Action func = () => {

      // The post is built inside the waiting dialog's finished callback, so it goes out only after
      // the dialog is up, and the response handler closes that dialog.
      LoadingJobData loadingData = new LoadingJobData (string.Empty);
      loadingData.PutExtra ("message", "请稍等...");
      loadingData.finishedDelegate = (List<object> nextDatas, LoadingJobController job) => {

        List<string> URLs = new List<string> ();
        URLs.Add (EkInitManager.Instance.BaseServerUrl);
        URLs.Add ("chat");
        URLs.Add ("updateuserchannel");

        Dictionary<string, string> datas = new Dictionary<string, string> ();
        // The signed-in user's id comes from Register, defaulting to "0"; the channel id is taken
        // from the friend record, not from the channel record in mData.
        datas.Add ("userid", Register.GetString ("userid", "0"));
        datas.Add ("channelid", "" + friend.Channelid);
        datas.Add ("rowname", "" + "enable");
        datas.Add ("value", "" + value);

        Dictionary<string, string> headers = new Dictionary<string, string> ();
        headers.Add ("Content-Type", "application/json");

        string url = Http.CreateURL (URLs, null, null);
        HttpData httpData = new HttpData (url);
        httpData.headers = headers;
        httpData.datas = datas;
        httpData.popUp = false;
        httpData.finishedDelegate = (UnityWebRequest www) => {
          // The waiting dialog is closed first, before any fade message is shown for a null
          // (timeout) or error response.
          SceneManager.Instance.Close ();
          if (www == null) {
            LoadingJobData loadingData2 = new LoadingJobData (string.Empty);
            loadingData2.dialogType = DialogType.FadeInOrOut;
            loadingData2.PutExtra ("message", "连接服务器超时！");
            SceneManager.Instance.LoadingJob (loadingData2);
            return;
          }
          if (www.isError) {
            LoadingJobData loadingData2 = new LoadingJobData (string.Empty);
            loadingData2.dialogType = DialogType.FadeInOrOut;
            loadingData2.PutExtra ("message", "连接服务器失败！");
            SceneManager.Instance.LoadingJob (loadingData2);
            return;
          }

          Debug.Log (www.downloadHandler.text);

          IDictionary dic = JsonUtil.FromJson (www.downloadHandler.text);
          // bool.Parse accepts only "true" or "false" text in any letter case, so the success
          // value must be a boolean.
          if (bool.Parse (dic ["success"].ToString ())) {
            userchanel.Enable = value;
            EkInitManager.Instance.updateData_ek_user_channels (userchanel);
            if (value == 1) {
              EkInitManager.Instance.leaveChannel (userchanel);
            } else {
              EkInitManager.Instance.joinNewChannel (userchanel);
            }
          } else {
            LoadingJobData loadingData2 = new LoadingJobData (string.Empty);
            loadingData2.dialogType = DialogType.FadeInOrOut;
            loadingData2.PutExtra ("message", "拉黑好友失败！");
            SceneManager.Instance.LoadingJob (loadingData2);
          }
        };
        HttpManager.Instance.Post (httpData);
      };
      SceneManager.Instance.LoadingJob (loadingData);
    };
    func ();
  }

  /// <summary>
  /// Posts with the profile user's own id, unlike blackFriend, which uses the signed-in user's id;
  /// the outcome is only reported as a message and no local data changes.
  /// </summary>
  void removeGroupFriend () {
    ek_users user = friendData.mUser as ek_users;
    ek_user_channels userchanel = friendData.mData as ek_user_channels;

    Action func = () => {

      LoadingJobData loadingData = new LoadingJobData (string.Empty);
      loadingData.PutExtra ("message", "请稍等...");
      loadingData.finishedDelegate = (List<object> nextDatas, LoadingJobController job) => {

        List<string> URLs = new List<string> ();
        URLs.Add (EkInitManager.Instance.BaseServerUrl);
        URLs.Add ("chat");
        URLs.Add ("updateuserchannel");

        Dictionary<string, string> datas = new Dictionary<string, string> ();
        // The profile user's row of the channel is taken off (visible 1), as a member quitting does.
        datas.Add ("userid", "" + user.Id);
        datas.Add ("channelid", "" + userchanel.Channelid);
        datas.Add ("rowname", "visible");
        datas.Add ("value", "1");

        Dictionary<string, string> headers = new Dictionary<string, string> ();
        headers.Add ("Content-Type", "application/json");

        string url = Http.CreateURL (URLs, null, null);
        HttpData httpData = new HttpData (url);
        httpData.headers = headers;
        httpData.datas = datas;
        httpData.popUp = false;
        httpData.finishedDelegate = (UnityWebRequest www) => {
          SceneManager.Instance.Close ();
          if (www == null) {
            LoadingJobData loadingData2 = new LoadingJobData (string.Empty);
            loadingData2.dialogType = DialogType.FadeInOrOut;
            loadingData2.PutExtra ("message", "连接服务器超时！");
            SceneManager.Instance.LoadingJob (loadingData2);
            return;
          }
          if (www.isError) {
            LoadingJobData loadingData2 = new LoadingJobData (string.Empty);
            loadingData2.dialogType = DialogType.FadeInOrOut;
            loadingData2.PutExtra ("message", "连接服务器失败！");
            SceneManager.Instance.LoadingJob (loadingData2);
            return;
          }

          Debug.Log (www.downloadHandler.text);

          IDictionary dic = JsonUtil.FromJson (www.downloadHandler.text);
          if (bool.Parse (dic ["success"].ToString ())) {
            LoadingJobData loadingData2 = new LoadingJobData (string.Empty);
            loadingData2.dialogType = DialogType.FadeInOrOut;
            loadingData2.PutExtra ("message", "已移出群！");
            SceneManager.Instance.LoadingJob (loadingData2);
          } else {
            LoadingJobData loadingData2 = new LoadingJobData (string.Empty);
            loadingData2.dialogType = DialogType.FadeInOrOut;
            loadingData2.PutExtra ("message", "移出群失败！");
            SceneManager.Instance.LoadingJob (loadingData2);
          }
        };
        HttpManager.Instance.Post (httpData);
      };
      SceneManager.Instance.LoadingJob (loadingData);
    };
    func ();
  }

  /// <summary>
  /// Sends a friend request from the signed-in user to the profile user; nothing is stored locally,
  /// and the result is only reported as a fade message.
  /// </summary>
  void addFriend () {
    ek_users user = friendData.mUser as ek_users;

    Action func = () => {

      LoadingJobData loadingData = new LoadingJobData (string.Empty);
      loadingData.PutExtra ("message", "请稍等...");
      loadingData.finishedDelegate = (List<object> nextDatas, LoadingJobController job) => {

        List<string> URLs = new List<string> ();
        URLs.Add (EkInitManager.Instance.BaseServerUrl);
        URLs.Add ("chat");
        URLs.Add ("addfriendmessage");

        Dictionary<string, string> datas = new Dictionary<string, string> ();
        datas.Add ("userid", Register.GetString ("userid", "0"));
        datas.Add ("friendid", "" + user.Id);

        Dictionary<string, string> headers = new Dictionary<string, string> ();
        headers.Add ("Content-Type", "application/json");

        string url = Http.CreateURL (URLs, null, null);
        HttpData httpData = new HttpData (url);
        httpData.headers = headers;
        httpData.datas = datas;
        httpData.popUp = false;
        httpData.finishedDelegate = (UnityWebRequest www) => {
          SceneManager.Instance.Close ();
          if (www == null) {
            LoadingJobData loadingData2 = new LoadingJobData (string.Empty);
            loadingData2.dialogType = DialogType.FadeInOrOut;
            loadingData2.PutExtra ("message", "连接服务器超时！");
            SceneManager.Instance.LoadingJob (loadingData2);
            return;
          }
          if (www.isError) {
            LoadingJobData loadingData2 = new LoadingJobData (string.Empty);
            loadingData2.dialogType = DialogType.FadeInOrOut;
            loadingData2.PutExtra ("message", "连接服务器失败！");
            SceneManager.Instance.LoadingJob (loadingData2);
            return;
          }

          Debug.Log (www.downloadHandler.text);

          IDictionary dic = JsonUtil.FromJson (www.downloadHandler.text);
          if (bool.Parse (dic ["success"].ToString ())) {
            LoadingJobData loadingData2 = new LoadingJobData (string.Empty);
            loadingData2.dialogType = DialogType.FadeInOrOut;
            loadingData2.PutExtra ("message", "已发送好友申请！");
            SceneManager.Instance.LoadingJob (loadingData2);
          } else {
            LoadingJobData loadingData2 = new LoadingJobData (string.Empty);
            loadingData2.dialogType = DialogType.FadeInOrOut;
            loadingData2.PutExtra ("message", "申请好友失败！");
            SceneManager.Instance.LoadingJob (loadingData2);
          }
        };
        HttpManager.Instance.Post (httpData);
      };
      SceneManager.Instance.LoadingJob (loadingData);
    };
    func ();
  }

  /// <summary>
  /// Unlike the other actions, this handler never closes the waiting dialog itself and shows no
  /// error. Null, failed and successful responses all end in showMessageBox, which closes the
  /// dialog, so the chat opens with whatever messages are stored locally.
  /// </summary>
  void sendMessage () {
    ek_user_channels userchannel = friendData.mData as ek_user_channels;

    LoadingJobData loadingData = new LoadingJobData (string.Empty);
    loadingData.PutExtra ("message", string.Empty);
    loadingData.finishedDelegate = (List<object> obj, LoadingJobController job) => {

      List<string> URLs = new List<string> ();
      URLs.Add (EkInitManager.Instance.BaseServerUrl);
      URLs.Add ("chat");
      URLs.Add ("getchatmessage");

      Dictionary<string, string> datas = new Dictionary<string, string> ();
      datas.Add ("channelid", "" + userchannel.Channelid);

      Dictionary<string, string> headers = new Dictionary<string, string> ();
      headers.Add ("Content-Type", "application/json");

      string url = Http.CreateURL (URLs, null, null);
      HttpData httpData = new HttpData (url);
      httpData.headers = headers;
      httpData.datas = datas;
      httpData.popUp = false;
      httpData.finishedDelegate = (UnityWebRequest www) => {
        if (www == null) {
          showMessageBox ();
          return;
        }
        if (www.isError) {
          showMessageBox ();
          return;
        }

        Debug.Log (www.downloadHandler.text);

        IDictionary dic = JsonUtil.FromJson (www.downloadHandler.text);

        int m_uid = Int32.Parse (Register.GetString ("userid", "0"));
        if (bool.Parse (dic ["success"].ToString ()) && dic ["data"] != null) {
          IList data = dic ["data"] as IList;

          for (int i = 0; i < data.Count; i++) {
            IDictionary subdic = data [i] as IDictionary;
            // Each server message keeps its server Id in Systemid, the key used to check whether
            // it is already stored.
            ek_user_channel_message channel_message = JsonUtil.FromJson<ek_user_channel_message> (subdic);
            channel_message.Systemid = channel_message.Id;

            string query = "Where systemid = " + channel_message.Id;
            ek_user_channel_message[] ussResult = EkInitManager.Instance.selectData_ek_user_channel_message (query);
            // A message is inserted only when the lookup returns null, so messages already in the
            // local table are not added twice.
            if (ussResult == null) {
              EkInitManager.Instance.inseartData_ek_user_channel_message (channel_message);
            }
          }
          Debug.Log ("ok");
        }
        showMessageBox ();
      };
      HttpManager.Instance.Post (httpData);
    };
    loadingData.nextScenePopUp = true;
    SceneManager.Instance.LoadingJob (loadingData);
  }

  /// <summary>
  /// The data source is pointed at this channel and initialised before the scroll view is refreshed
  /// and the box is shown.
  /// </summary>
  public void showMessageBox () {
    ek_user_channels userchannel = friendData.mData as ek_user_channels;
    ek_user_friends friend = friendData.mFriend as ek_user_friends;

    EkFriendMessageDataSourceMgr.Get.userchannel = userchannel;
    EkFriendMessageDataSourceMgr.Get.InitChatDataSource ();

    Debug.Log ("firend list :" + EkFriendMessageDataSourceMgr.Get.ChatMsgList.Count);
    EkFriendMessageScrollView firendMessageScrollView =
      EkFriendListDataSourceMgr.Get.gameObject.GetComponent<EkFriendMessageScrollView> ();
    firendMessageScrollView.refreshListView ();
    firendMessageScrollView.OnJumpBtnClicked ();

    // The scroll view and message box live on the friend list manager's GameObject; the jump is
    // repeated in ShowFinishDone once the box has finished showing.
    EkFriendMessageBox messageBox = EkFriendListDataSourceMgr.Get.gameObject.GetComponent<EkFriendMessageBox> ();
    messageBox.UserChannel = userchannel;
    messageBox.itemData = friendData;
    messageBox.ShowFinishDone = () => {
      Debug.Log ("FriendMessageBox ShowFinishDone");
      firendMessageScrollView.OnJumpBtnClicked ();
    };
    messageBox.CloseFinishDone = () => {
      Debug.Log ("FriendMessageBox CloseFinishDone");
    };

    // Closes the waiting dialog that sendMessage left open before the chat box appears.
    SceneManager.Instance.Close ();
    messageBox.showMessageBox ();
  }
}
