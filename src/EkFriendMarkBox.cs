/*
 * Edits the note shown beside a friend's name. showFriendMarkBox loads the friend's current Fmark
 * into the input and slides the panel in; while the input is non-empty the clear icon shows and
 * Done is enabled. Done posts the new note, and only on server success does it save the note on
 * the friend record and in the local store, update markText and slide out, firing FinishDone.
 * hiddenFriendMarkBox restores the text captured at Start and slides out.
 */
using System.Collections;
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections.Generic;

using ElroLin;
using EvroRo;

public class EkFriendMarkBox : MonoBehaviour {

  [SerializeField] private GameObject markBox = null;
  [SerializeField] private InputField markInputField = null;
  [SerializeField] private Text markText = null;
  [SerializeField] private Button doneButton = null;
  [SerializeField] private Text doneText = null;
  [SerializeField] private GameObject clear = null;
  [SerializeField] private Button clearButton = null;

  /// <summary>
  /// Input text captured in Start and restored by hiddenFriendMarkBox.
  /// </summary>
  private string oldText;
  /// <summary>
  /// Set by the caller before showFriendMarkBox; mFriend and mUser are cast to friend and user
  /// records.
  /// </summary>
  public ItemData friendData;

  //完成关闭回调
  public delegate void FinishDelegate();
  private FinishDelegate mFinishDone;
  public FinishDelegate FinishDone
  {
    get { return mFinishDone; }
    set { mFinishDone = value; }
  }

  void Awake () {
    // Done stays disabled until the input holds text; markOnValueChanged keeps it in step.
    doneButton.interactable = false;
  }

  void OnEnable () {
    // Paired with RemoveAllListeners in OnDisable, so re-enabling does not add the handler twice.
    markInputField.onValueChanged.AddListener (markOnValueChanged);
  }
  void OnDisable () {
    markInputField.onValueChanged.RemoveAllListeners ();
  }

  void Start () {
    Debug.Log ("EkFriendGroupNameBox Start");
    markBox.SetActive (true);

    // Holds whatever the input contained at Start, before any reset fills it.
    oldText = markInputField.text;

    // 0.5 matches the disabled Done set in Awake; markOnValueChanged switches this between 0.5 and
    // 1.
    doneText.color = EkInitManager.Instance.GreenColor (0.5f);
    doneButton.onClick.AddListener (() => {
      OnDoneButton ();
    });
    clearButton.onClick.AddListener (() => {
      OnClearButton ();
    });
  }

  void reset () {
    ek_user_friends friend = friendData.mFriend as ek_user_friends;
    // Setting the text fires onValueChanged while the component is enabled, which sets the clear
    // icon and Done to match the loaded mark.
    markInputField.text = friend.Fmark;
  }

  public void showFriendMarkBox () {
    reset ();
    Debug.Log ("EkFriendGroupNameBox");
    StartCoroutine (MoveIn (markBox, (0.0f)));
  }

  public void hiddenFriendMarkBox () {
    markInputField.text = oldText;
    StartCoroutine (MoveOut (markBox));
  }

  /// <summary>
  /// Emptying the text also disables Done, through markOnValueChanged.
  /// </summary>
  public void OnClearButton () {
    markInputField.text = string.Empty;
    clear.SetActive (false);
  }

  public void OnDoneButton () {

    if (!validateInputField ()) {
      LoadingJobData loadingData = new LoadingJobData (string.Empty);
      loadingData.dialogType = DialogType.FadeInOrOut;
      loadingData.PutExtra ("message", "内容不能为空！");
      SceneManager.Instance.LoadingJob (loadingData);
      return;
    }

    ek_user_friends friend = friendData.mFriend as ek_user_friends;
    ek_users frienduser = friendData.mUser as ek_users;
    // An unchanged note returns without a request and leaves the panel open.
    if (markInputField.text.CompareTo (friend.Fmark) == 0) {
      return;
    }

    Action func = () => {

      LoadingJobData loadingData = new LoadingJobData (string.Empty);
      loadingData.PutExtra ("message", "请稍等...");
      loadingData.finishedDelegate = (List<object> nextDatas, LoadingJobController job) => {

        List<string> URLs = new List<string> ();
        URLs.Add (EkInitManager.Instance.BaseServerUrl);
        URLs.Add ("chat");
        URLs.Add ("updatefriendmark");

        Dictionary<string, string> datas = new Dictionary<string, string> ();
        datas.Add ("userid", Register.GetString ("userid", "0"));
        datas.Add ("friendid", "" + friend.Friendid);
        // The input is read when the request is built, and read again on success to store it.
        datas.Add ("mark", "" + markInputField.text);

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
            // Local state changes only after server success; on failure the panel stays open with
            // the typed text.
            friend.Fmark = markInputField.text;
            EkInitManager.Instance.updateData_ek_user_friends (friend);
            markText.text = frienduser.Username + "(" + friend.Fmark + ")";
            StartCoroutine (MoveOut (markBox));
          } else {
            LoadingJobData loadingData2 = new LoadingJobData (string.Empty);
            loadingData2.dialogType = DialogType.FadeInOrOut;
            loadingData2.PutExtra ("message", "设置备注和标签失败！");
            SceneManager.Instance.LoadingJob (loadingData2);
          }
        };
        HttpManager.Instance.Post (httpData);
      };
      SceneManager.Instance.LoadingJob (loadingData);
    };
    func ();
  }

  bool validateInputField () {
    if (string.IsNullOrEmpty (markInputField.text)) {
      return false;
    }
    return true;
  }

  IEnumerator MoveIn (GameObject box, float time) {
    yield return new WaitForSeconds (time);
    GEAnim anim = box.GetComponent<GEAnim> ();
    anim.Reset ();
    anim.MoveIn (eGUIMove.SelfAndChildren);
  }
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

  /// <summary>
  /// Reads the field's text rather than str. Each toggle is guarded, so only a change between empty
  /// and non-empty flips the clear icon, Done and its colour.
  /// </summary>
  private void markOnValueChanged (string str) {

    if (string.IsNullOrEmpty (markInputField.text)) {
      if (clear.activeSelf)
        clear.SetActive (false);
      if (doneButton.interactable) {
        doneButton.interactable = false;
        doneText.color = EkInitManager.Instance.GreenColor (0.5f);
      }
    } else {
      if (!clear.activeSelf)
        clear.SetActive (true);
      if (!doneButton.interactable) {
        doneButton.interactable = true;
        doneText.color = EkInitManager.Instance.GreenColor (1);
      }
    }
  }
}
