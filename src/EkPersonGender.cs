/*
 * Edits the user's gender with two buttons whose GameObject names carry the values sent to the
 * server: "0" for boyButton and "1" for girlButton. OnSelectButton hides both buttons, shows the
 * chosen one, keeps its name in selectString, and enables done when that differs from the cached
 * User's Gender. OnDoneButton posts selectString to register/updateuser inside a loading job. On
 * success it swaps the first local ek_users row for the server's udata, clears the cached User,
 * calls processAssignment, then slides the panel out and runs FinishDone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ElroLin;
using EvroRo;

public class EkPersonGender : MonoBehaviour {

	[SerializeField]
	GameObject genderBox;
	[SerializeField]
	Button backButton;
	[SerializeField]
	Button doneButton;
	[SerializeField]
	Text doneText;
	[SerializeField]
	Button boyButton;
	[SerializeField]
	Button girlButton;

	/// <summary>
	/// This default is only sent if done gets enabled without a selection. With a null User, done
	/// is never enabled.
	/// </summary>
	string selectString = "0";

	public delegate void FinishDelegate();

	FinishDelegate mFinishDone = null;

	public FinishDelegate FinishDone
	{
		get { return mFinishDone; }
		set { mFinishDone = value; }
	}

	void OnEnable()
	{
	}
	void OnDisable()
	{
	}

	void Awake()
	{
        // The names are set in Awake, before any click handler reads them through sender.name.
        boyButton.name = "0";
        girlButton.name = "1";

        doneButton.enabled = false;
        doneText.color = EkInitManager.Instance.GreenColor(0.5f);
        doneButton.onClick.AddListener(()=>{
            OnDoneButton();
		});
		boyButton.onClick.AddListener(()=>{
            OnSelectButton(boyButton.transform.gameObject);
		});
		girlButton.onClick.AddListener(()=>{
            OnSelectButton(girlButton.transform.gameObject);
		});
		backButton.onClick.AddListener(()=>{
            hiddenGenderBox();
		});

        // Preselects from the stored gender. Any value other than "0" selects the girl button. For
        // example, a Gender of 2 selects girl, selectString becomes "1", and done is enabled
        // because "2" differs from "1".
        if (EkInitManager.Instance.User != null) {
            selectString = EkInitManager.Instance.User.Gender.ToString();
            if (selectString.CompareTo("0") == 0)
            {
                OnSelectButton(boyButton.transform.gameObject);
            }
            else
            {
                OnSelectButton(girlButton.transform.gameObject);
            }
        }

	}

	void Start()
	{
        genderBox.SetActive(true);
	}

    /// <summary>
    /// There is no unchanged-value check here. The call is gated only by the done button's enabled
    /// state.
    /// </summary>
    public void OnDoneButton () {
        LoadingJobData aData = new LoadingJobData(string.Empty);
        aData.PutExtra("message", "请稍等...");
        aData.finishedDelegate = delegate (List<object> aList, LoadingJobController aArg2)
        {
            List<string> TempStrUrls = new List<string>();
            TempStrUrls.Add(EkInitManager.Instance.BaseServerUrl);
            TempStrUrls.Add("register");
            TempStrUrls.Add("updateuser");
            Dictionary<string, string> TempDatas = new Dictionary<string, string>();
            TempDatas.Add("userid", ElroLin.Register.GetString("userid", "0"));
            TempDatas.Add("rowname", "gender");
            // selectString is read when the delegate runs, so a selection made after the click is
            // the one sent.
            TempDatas.Add("value", selectString);
            Dictionary<string, string> TempHeaders = new Dictionary<string, string>();
            TempHeaders.Add("Content-Type", "application/json");
            string TempStrLoadRequestUrl = ElroLin.Http.CreateURL(TempStrUrls);
            ElroLin.HttpData TempHttpData = new ElroLin.HttpData(TempStrLoadRequestUrl);
            TempHttpData.headers = TempHeaders;
            TempHttpData.datas = TempDatas;
            TempHttpData.popUp = false;
            TempHttpData.finishedDelegate = delegate (UnityEngine.Networking.UnityWebRequest www)
            {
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
                    if (bool.Parse(TempIDic["success"].ToString()))
                    {
                        if (TempIDic["udata"] != null)
                        {
                            string TempWhere = "WHERE randomid = '" + ElroLin.Register.GetString("randomid", "0").Replace("'", "''") + "'";
                            ek_users[] TempEk_users = EkInitManager.Instance.selectData_ek_users(TempWhere);
                            if (TempEk_users != null)
                            {
                                ek_users temp = TempEk_users[0];
                                EkInitManager.Instance.deleteData_ek_users(temp);
                            }
                            System.Collections.IDictionary TempIDic2 = TempIDic["udata"] as System.Collections.IDictionary;
                            ek_users aEk_users1 = ElroLin.JsonUtil.FromJson<ek_users>(TempIDic2);
                            EkInitManager.Instance.inseartData_ek_users(aEk_users1);
                            EkInitManager.Instance.User = null;
                            //生成作业
                            EkInitManager.Instance.processAssignment((int)Assignment.user, ElroLin.EkLessonExtraConstant.formatDate2(), "1529");
                        }
                        // Runs even when udata is missing, so the panel closes and FinishDone
                        // fires on any success response.
                        hiddenGenderBox(FinishDone);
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

	/// <summary>
	/// Only the chosen button stays active afterwards. The done state tracks whether its name
	/// differs from the stored Gender.
	/// </summary>
	public void OnSelectButton(GameObject sender)
	{
		boyButton.transform.gameObject.SetActive(false);
		girlButton.transform.gameObject.SetActive(false);
		sender.SetActive(true);
		selectString = sender.name;
		// With no cached User the done button state is left unchanged.
		if (EkInitManager.Instance.User != null)
		{
			if (EkInitManager.Instance.User.Gender.ToString().CompareTo(selectString) == 0)
			{
				if (doneButton.enabled)
				{
					doneButton.enabled = false;
                    doneText.color = EkInitManager.Instance.GreenColor(0.5f);
				}
			}
			else
			{
				if (!doneButton.enabled)
				{
					doneButton.enabled = true;
                    doneText.color = EkInitManager.Instance.GreenColor(1f);
				} 
            }
		}
	}

    public void showGenderBox(){
        Debug.Log("showJobBox");
        StartCoroutine(MoveIn(genderBox,0f));
    }

    /// <summary>
    /// A call with no arguments resolves to this overload, so the back button never runs
    /// FinishDone.
    /// </summary>
    public void hiddenGenderBox(){
        StartCoroutine(MoveOut(genderBox));
    }
    /// <summary>
    /// Used with FinishDone after a successful save. The default null value is only reached through
    /// an explicit null argument.
    /// </summary>
    public void hiddenGenderBox(FinishDelegate finish = null){
        StartCoroutine(MoveOut(genderBox,finish));
    }

    IEnumerator MoveIn(GameObject box,float time){
        yield return new WaitForSeconds(time);
        GEAnim anim = box.GetComponent<GEAnim>();
        anim.Reset();
        anim.MoveIn(eGUIMove.SelfAndChildren);
    }

    IEnumerator MoveOut(GameObject box){
        yield return null;
        GEAnim anim = box.GetComponent<GEAnim>();

        anim.MoveOut(eGUIMove.SelfAndChildren);
    }

    /// <summary>
    /// finish runs as soon as anim.MoveOut returns, one frame after the coroutine starts, without
    /// waiting for the animation to end.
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
}
