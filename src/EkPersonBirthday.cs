/*
 * Edits the user's birthday in a slide-in panel. Start fills the input with the stored value. The
 * change handler shows the clear control and enables the done button for text that differs from
 * that value. OnDoneButton posts the text to the server's register/updateuser endpoint from inside
 * a loading job. On success, the first local ek_users row matching the stored randomid is replaced
 * with the server's udata, the cached User is set to null, and the panel slides out before
 * FinishDone runs. The panel is moved by the GEAnim on birthdayBox through coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ElroLin;
using EvroRo;

public class EkPersonBirthday : MonoBehaviour {

	[SerializeField]
	GameObject birthdayBox;
	[SerializeField]
	Button backButton;
	[SerializeField]
	Button doneButton;
	[SerializeField]
	Text doneText;
    [SerializeField]
    InputField textField;
	[SerializeField]
	GameObject clear;
    [SerializeField]
	Button clearButton;

	public delegate void FinishDelegate();

	/// <summary>
	/// Backing field for FinishDone. It is invoked only after a successful save, through
	/// hiddenJobBox(FinishDone). The back button calls hiddenJobBox with no argument, so closing
	/// that way never runs it.
	/// </summary>
	FinishDelegate mFinishDone = null;

	public FinishDelegate FinishDone
	{
		get { return mFinishDone; }
		set { mFinishDone = value; }
	}

	/// <summary>
	/// A listener is added on every enable. OnDisable removes all of them, so they do not pile up
	/// across enable and disable cycles.
	/// </summary>
	void OnEnable()
	{
        textField.onValueChanged.AddListener(usernameOnValueChanged);
	}
	void OnDisable()
	{
        textField.onValueChanged.RemoveAllListeners();
	}
	void Awake(){
        // Disabling the Button component makes clicks do nothing. The text colour is the only
        // visible sign of the state: GreenColor(0.5f) when disabled, GreenColor(1f) when enabled.
        doneButton.enabled = false;
        doneText.color = EkInitManager.Instance.GreenColor(0.5f);
		doneButton.onClick.AddListener(()=>{
            OnDoneButton();
		});
		clearButton.onClick.AddListener(()=>{
			OnClearButton();
		});
		backButton.onClick.AddListener(()=>{
            hiddenJobBox();
		});

	}

    void Start () {
        // When User is null the field stays blank. OnDoneButton and the change handler then take
        // any text as changed.
        if(EkInitManager.Instance.User != null)
        {
            textField.text = EkInitManager.Instance.User.Birthday;
        }
        birthdayBox.SetActive(true);
	}
	
	/// <summary>
	/// Empty text shows a fade message. Text equal to the stored birthday does nothing at all. Only
	/// changed text, or any text when User is null, starts a request.
	/// </summary>
	public void OnDoneButton () {
		if (!string.IsNullOrEmpty(textField.text))
		{
            if (EkInitManager.Instance.User == null || textField.text.CompareTo(EkInitManager.Instance.User.Birthday) != 0)
            {
                LoadingJobData aData = new LoadingJobData(string.Empty);
                aData.PutExtra("message", "请稍等...");
                // The request is built and posted only when SceneManager invokes this delegate of
                // the loading job, not at click time.
                aData.finishedDelegate = delegate (List<object> aList, LoadingJobController aArg2)
                {
                    List<string> TempStrUrls = new List<string>();
                    TempStrUrls.Add(EkInitManager.Instance.BaseServerUrl);
                    TempStrUrls.Add("register");
                    TempStrUrls.Add("updateuser");
                    Dictionary<string, string> TempDatas = new Dictionary<string, string>();
                    // The user id comes from Register, falling back to "0" when it is missing.
                    TempDatas.Add("userid", ElroLin.Register.GetString("userid", "0"));
                    TempDatas.Add("rowname", "birthday");
                    // textField.text is read when the delegate runs, so an edit made between the
                    // click and the callback is what gets sent.
                    TempDatas.Add("value", textField.text);
                    Dictionary<string, string> TempHeaders = new Dictionary<string, string>();
                    TempHeaders.Add("Content-Type", "application/json");
                    string TempStrLoadRequestUrl = ElroLin.Http.CreateURL(TempStrUrls);
                    ElroLin.HttpData TempHttpData = new ElroLin.HttpData(TempStrLoadRequestUrl);
                    TempHttpData.headers = TempHeaders;
                    TempHttpData.datas = TempDatas;
                    TempHttpData.popUp = false;
                    TempHttpData.finishedDelegate = delegate (UnityEngine.Networking.UnityWebRequest www)
                    {
                        // The loading job is closed first on every outcome, so each later message
                        // replaces it rather than stacking on it.
                        ElroLin.SceneManager.Instance.Close();
                        if (www == null)
                        {
                            LoadingJobData TempLoadingJobData = new LoadingJobData(string.Empty);
                            TempLoadingJobData.dialogType = DialogType.FadeInOrOut;
                            TempLoadingJobData.PutExtra("message", "连接用户服务器失败！");
                            ElroLin.SceneManager.Instance.LoadingJob(TempLoadingJobData);
                        }
                        else if (www.isError)
                        {
                            LoadingJobData TempLoadingJobData = new LoadingJobData(string.Empty);
                            TempLoadingJobData.dialogType = DialogType.FadeInOrOut;
                            TempLoadingJobData.PutExtra("message", "连接用户服务器超时！");
                            ElroLin.SceneManager.Instance.LoadingJob(TempLoadingJobData);
                        }
                        else
                        {
                            Debug.Log(www.downloadHandler.text);
                            System.Collections.IDictionary TempIDic = JsonUtil.FromJson(www.downloadHandler.text);
                            // The response must contain a "success" value that bool.Parse accepts.
                            // A false value leads to the failure message below.
                            if (bool.Parse(TempIDic["success"].ToString()))
                            {
                                // With no udata the local row is left untouched, but the panel
                                // still closes and FinishDone still runs.
                                if (TempIDic["udata"] != null)
                                {
                                    // Single quotes are doubled so the id stays inside the SQL
                                    // literal. For example, ab'c becomes 'ab''c'.
                                    string TempWhere = "WHERE randomid = '" + ElroLin.Register.GetString("randomid", "0").Replace("'", "''") + "'";
                                    ek_users[] TempEk_users = EkInitManager.Instance.selectData_ek_users(TempWhere);
                                    // Only the first matching row is deleted before the server
                                    // copy is inserted.
                                    if (TempEk_users != null)
                                    {
                                        ek_users temp = TempEk_users[0];
                                        EkInitManager.Instance.deleteData_ek_users(temp);
                                    }
                                    System.Collections.IDictionary TempIDic2 = TempIDic["udata"] as System.Collections.IDictionary;
                                    ek_users aEk_users1 = ElroLin.JsonUtil.FromJson<ek_users>(TempIDic2);
                                    EkInitManager.Instance.inseartData_ek_users(aEk_users1);
                                    // The cached User is cleared after the new row is stored. Code
                                    // in this file treats a null User as having no stored
                                    // birthday.
                                    EkInitManager.Instance.User = null;
                                }
                                hiddenJobBox(FinishDone);
                            }
                            else
                            {
                                LoadingJobData TempLoadingJobData = new LoadingJobData(string.Empty);
                                TempLoadingJobData.dialogType = DialogType.FadeInOrOut;
                                TempLoadingJobData.PutExtra("message", "无法完成修改！");
                                ElroLin.SceneManager.Instance.LoadingJob(TempLoadingJobData);
                            }
                        }
                    };
                    ElroLin.HttpManager.Instance.Post(TempHttpData);
                };
                ElroLin.SceneManager.Instance.LoadingJob(aData);
            }
		}
		else
		{
			LoadingJobData msgdata = new LoadingJobData(string.Empty);
            msgdata.dialogType = DialogType.FadeInOrOut;
			msgdata.PutExtra("message", "出生日期不能为空！");
            ElroLin.SceneManager.Instance.LoadingJob(msgdata);
		}
	}
	/// <summary>
	/// Setting text to empty raises onValueChanged while the listener is attached, and that handler
	/// hides clear and dims done. The direct SetActive here also covers the case where no listener
	/// is attached.
	/// </summary>
	public void OnClearButton () {
        textField.text = string.Empty;
		clear.SetActive(false);
	}
    public void showBirthdayBox(){
        Debug.Log("showBirthdayBox");
        StartCoroutine(MoveIn(birthdayBox,0f));
    }

    public void hiddenBirthdayBox(){
        StartCoroutine(MoveOut(birthdayBox));
    }
    public void hiddenJobBox(FinishDelegate finish = null){
        StartCoroutine(MoveOut(birthdayBox,finish));
    }

    /// <summary>
    /// The GEAnim is reset before MoveIn so the box enters from its starting state. showBirthdayBox
    /// passes a delay of 0, which still waits through WaitForSeconds.
    /// </summary>
    IEnumerator MoveIn(GameObject box,float time){
        yield return new WaitForSeconds(time);
        GEAnim anim = box.GetComponent<GEAnim>();
        anim.Reset();
        anim.MoveIn(eGUIMove.SelfAndChildren);
    }

    /// <summary>
    /// This overload is picked for calls with a single argument because it needs no default value.
    /// It runs no callback.
    /// </summary>
    IEnumerator MoveOut(GameObject box){
        yield return null;
        GEAnim anim = box.GetComponent<GEAnim>();

        anim.MoveOut(eGUIMove.SelfAndChildren);
    }

    /// <summary>
    /// finish runs as soon as anim.MoveOut returns, one frame after the coroutine starts. It does
    /// not wait for any end-of-animation signal.
    /// </summary>
    IEnumerator MoveOut(GameObject box,FinishDelegate finish = null){
        yield return null;
        GEAnim anim = box.GetComponent<GEAnim>();

        anim.MoveOut(eGUIMove.SelfAndChildren);
        if (finish != null)
        {
            finish();
        }
    }

	/// <summary>
	/// The str argument is ignored and textField.text is read instead. The two hold the same value
	/// when the field raises the event.
	/// </summary>
	void usernameOnValueChanged(string str)
	{
		if (string.IsNullOrEmpty(textField.text))
		{
			if (clear.activeSelf)
			{
				clear.SetActive(false);
			}
			if (doneButton.enabled)
			{
				doneButton.enabled = false;
				doneText.color = EkInitManager.Instance.GreenColor(0.5f);
			}
		}
		else
		{
			if (!clear.activeSelf)
			{
				clear.SetActive(true);
			}

            if (EkInitManager.Instance.User == null || textField.text.CompareTo(EkInitManager.Instance.User.Birthday) != 0)
            {
                if (!doneButton.enabled)
                {
                    doneButton.enabled = true;
                    doneText.color = EkInitManager.Instance.GreenColor(1f);
                }
            }
		}
	}
}
