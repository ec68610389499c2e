/*
 * Drives a password-change panel whose widgets live on the EkSetItemBox attached to passwordBox.
 * Awake wires the code and submit buttons, while OnEnable and OnDisable attach and detach input
 * handlers that clear the error text. SendCode validates the phone, enforces a request limit,
 * posts to register/sendMessageCode and starts a countdown that shares the time field with Timer
 * and resetSet. submitButtonClick validates the phone, then the password, then the code, makes
 * sure a user id is stored, and posts register/updatepassword. On success it updates the local
 * user record and the Register store. The panel slides in and out through GEAnim, and FinishDone
 * fires after it has moved out.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using ElroLin;
using EvroRo;
using System;

/// <summary>
/// 账号设置-账号密码修改
/// </summary>
public class EkSetPasswordBox : MonoBehaviour
{
	/// <summary>
	/// Parameterless callback type used for FinishDone.
	/// </summary>
	public delegate void FinishDelegate ();

	/// <summary>
	/// Must carry both an EkSetItemBox and a GEAnim, since every method fetches one of them from
	/// this object.
	/// </summary>
	[SerializeField]
	GameObject passwordBox;

	/// <summary>
	/// Seconds left on the verification-code countdown, where 0 means no countdown is running.
	/// resetSet restores the button label only at 0, so reopening the panel mid-countdown keeps the
	/// running counter text.
	/// </summary>
	int time;

	/// <summary>
	/// Set to true once a password update succeeds. Besides that, it is only reset in Awake.
	/// </summary>
	bool issuccess = false;

	/// <summary>
	/// Invoked by MoveOut's animation callback and skipped when null.
	/// </summary>
	public FinishDelegate FinishDone {
		get {
			return mFinishDone;
		}
		set {
			mFinishDone = value;
		}
	}

	private FinishDelegate mFinishDone;

	/// <summary>
	/// Button listeners are added once per component lifetime here, unlike the input-field
	/// listeners, which are toggled with enable and disable.
	/// </summary>
	void Awake ()
	{
		time = 0;
		issuccess = false;
		//绑定UI事件到代码
		EkSetItemBox itemBox = passwordBox.GetComponent<EkSetItemBox> ();

		itemBox.codeButton.onClick.AddListener (delegate {
			SendCode ();
		});

		itemBox.submitButton.onClick.AddListener (delegate {
			submitButtonClick ();
		});
	}

	/// <summary>
	/// Each handler only clears the error text when the user edits a field. OnDisable removes them
	/// with RemoveAllListeners, which drops any other listener on those fields as well.
	/// </summary>
	void OnEnable ()
	{
		EkSetItemBox itemBox = passwordBox.GetComponent<EkSetItemBox> ();
		itemBox.phoneInputField.onValueChanged.AddListener (phoneOnValueChanged);
		itemBox.codeInputField.onValueChanged.AddListener (codeOnValueChanged);
		itemBox.oldInputField.onValueChanged.AddListener (oldOnValueChanged);
		itemBox.newInputField1.onValueChanged.AddListener (newOnValueChanged1);
		itemBox.newInputField2.onValueChanged.AddListener (newOnValueChanged2);
	}

	void OnDisable ()
	{
		EkSetItemBox itemBox = passwordBox.GetComponent<EkSetItemBox> ();
		itemBox.phoneInputField.onValueChanged.RemoveAllListeners ();
		itemBox.codeInputField.onValueChanged.RemoveAllListeners ();
		itemBox.oldInputField.onValueChanged.RemoveAllListeners ();
		itemBox.newInputField1.onValueChanged.RemoveAllListeners ();
		itemBox.newInputField2.onValueChanged.RemoveAllListeners ();
	}

	/// <summary>
	/// Clears the error text and every input except the code field, then pre-fills the phone with
	/// the stored "phone" value.
	/// </summary>
	public void resetSet ()
	{
		EkSetItemBox itemBox = passwordBox.GetComponent<EkSetItemBox> ();
		itemBox.errorText.text = string.Empty;
		itemBox.phoneInputField.text = string.Empty;
		itemBox.oldInputField.text = string.Empty;
		itemBox.newInputField1.text = string.Empty;
		itemBox.newInputField2.text = string.Empty;
		if (time == 0)
			itemBox.codeButtonText.text = "获取验证码";
		// Phone and code fields get a numeric pad on touch keyboards.
		itemBox.phoneInputField.keyboardType = TouchScreenKeyboardType.NumberPad;
		itemBox.codeInputField.keyboardType = TouchScreenKeyboardType.NumberPad;
		if (!string.IsNullOrEmpty (Register.GetString ("phone", "0"))) {
			itemBox.phoneInputField.text = Register.GetString ("phone", "0");
		}
	}

	/// <summary>
	/// Acts only while the stored userid is "0". It posts the client's current DateTime ticks to
	/// register/checkuser when the network is reachable. After a successful reply that still leaves
	/// userid at "0", Invoke schedules this method again after 3 s, and that repeats until an id
	/// arrives. Unreachable networks and null or errored responses end the cycle without
	/// rescheduling.
	/// </summary>
	public void checkUserId ()
	{
		System.Action action = delegate() {

			if (Application.internetReachability != NetworkReachability.NotReachable) {

				string regclientdate;

				DateTime registerDate = DateTime.Now;
				// Ticks counts 100-nanosecond units since 0001-01-01, sent as a decimal string.
				regclientdate = registerDate.Ticks.ToString ();

				List<string> urlList = new List<string> ();
				urlList.Add (EkInitManager.Instance.BaseServerUrl);
				urlList.Add ("register");
				urlList.Add ("checkuser");

				Dictionary<string, string> datas = new Dictionary<string, string> ();
				datas.Add ("regclientdate", regclientdate);

				Dictionary<string, string> headers = new Dictionary<string, string> ();
				headers.Add ("Content-Type", "application/json");

				string url = Http.CreateURL (urlList);

				HttpData data = new HttpData (url);
				data.headers = headers;
				data.datas = datas;
				data.popUp = false;

				data.finishedDelegate = delegate(UnityEngine.Networking.UnityWebRequest www) {

					if (www == null) {

						LoadingJobData loadingJobData = new LoadingJobData (string.Empty);
						loadingJobData.dialogType = DialogType.FadeInOrOut;
						loadingJobData.PutExtra ("message", "连接用户服务器失败！");

						SceneManager.Instance.LoadingJob (loadingJobData);

					} else if (www.isError) {

						LoadingJobData loadingJobData = new LoadingJobData (string.Empty);
						loadingJobData.dialogType = DialogType.FadeInOrOut;
						loadingJobData.PutExtra ("message", "连接用户服务器超时！");

						SceneManager.Instance.LoadingJob (loadingJobData);

					} else {

						Debug.Log (www.downloadHandler.text);

						IDictionary responseJson = JsonUtil.FromJson (www.downloadHandler.text);
						// The reply's "success" entry must print as a boolean for bool.Parse.
						if (bool.Parse (responseJson ["success"].ToString ())) {

							// A non-zero userid stores both the id and the "datavalue" entry as
							// randomid.
							if (int.Parse (responseJson ["userid"].ToString ()) != 0) {

								Register.SetString ("randomid", responseJson ["datavalue"].ToString ());
								Register.SetString ("userid", responseJson ["userid"].ToString ());

							}

							//云端与本地数据库同步
							if (responseJson ["udata"] != null) {

								// The filter is built by concatenating the stored id directly into
								// the WHERE clause.
								string sql = "WHERE userid = " + Register.GetString ("userid", "0");
								ek_user_activity[] outUActOpts = EkInitManager.Instance.selectData_ek_user_activity (sql);

								// A null result is treated as having no local activity row, so the
								// cloud row is inserted as-is.
								if (outUActOpts == null) {

									//必须把云端数据克隆一份，覆盖填充到本地数据表中
									IDictionary udata = responseJson ["udata"] as IDictionary;
									ek_user_activity uActOpt = JsonUtil.FromJson<ek_user_activity> (udata);
									// Systemid takes the cloud Id before insertion.
									uActOpt.Systemid = uActOpt.Id; //永久防止与本地数据的id重合
									EkInitManager.Instance.inseartData_ek_user_activity (uActOpt);

								} else {

									ek_user_activity uActOpt = outUActOpts [0];

									IDictionary udata = responseJson ["udata"] as IDictionary;

									// Both Clientdate values are tick strings, and d and dd are
									// their ages against the same Now. Example: a local row 10
									// days old and a cloud row 3 days old give 10 >= 3, so the
									// local row is replaced. With 2 and 5 days the local row is
									// kept. Equal day counts also replace.
									DateTime t = new DateTime (long.Parse (uActOpt.Clientdate));
									DateTime tt = new DateTime (long.Parse (udata ["clientdate"].ToString ()));

									TimeSpan d = DateTime.Now - t;
									TimeSpan dd = DateTime.Now - tt;

									//以用户使用时间最短合并同一份档案，比较消耗用户的时间，避免测试过程当前时间被手动的修改
									if (d.Days >= dd.Days) {

										EkInitManager.Instance.deleteData_ek_user_activity (uActOpt);

										//必须把云端数据克隆一份，覆盖填充到本地数据表中
										ek_user_activity ua = JsonUtil.FromJson<ek_user_activity> (udata);
										ua.Systemid = ua.Id; //永久防止与本地数据的id重合
										EkInitManager.Instance.inseartData_ek_user_activity (ua);

									}

								}

								// Runs after either sync branch whenever udata was present.
								EkInitManager.Instance.initCloudDB ();

							}
						}

						if (Register.GetString ("userid", "0") == "0") {

							Invoke ("checkUserId", 3f);

						}

					}
				};

				HttpManager.Instance.Post (data);
			}
		};

		if (Register.GetString ("userid", "0") == "0") {

			action.Invoke ();

		}
	}

	/// <summary>
	/// Each validator clears errorText before checking, so only the first failing check's message
	/// stays visible. When no user id is stored, this starts checkUserId and returns, and the user
	/// must press submit again.
	/// </summary>
	public void submitButtonClick ()
	{
		LoadingJobData loadingJobData;

		EkSetItemBox itemBox = passwordBox.GetComponent<EkSetItemBox> ();

		if (!isValidatePhone ()) {
			return;
		}

		if (!isValidatePassword ()) {
			return;
		}

		if (!isValidateCode ()) {
			return;
		}

		if (Register.GetString ("userid", "0") == "0") {

			checkUserId ();
			return;

		}

		System.Action action = delegate() {

			// The request is posted from this loading job's finishedDelegate, so it starts only
			// when SceneManager calls back after showing the wait dialog.
			loadingJobData = new LoadingJobData (string.Empty);
			loadingJobData.PutExtra ("message", "请稍等...");
			loadingJobData.finishedDelegate = delegate(List<object> _params, LoadingJobController _controller) {

				string regclientdate;

				DateTime registerDate = DateTime.Now;
				regclientdate = registerDate.Ticks.ToString ();

				List<string> urlList = new List<string> ();
				urlList.Add (EkInitManager.Instance.BaseServerUrl);
				urlList.Add ("register");
				urlList.Add ("updatepassword");

				Dictionary<string, string> datas = new Dictionary<string, string> ();
				datas.Add ("userid", Register.GetString ("userid", "0"));
				// newInputField1 is sent, which isValidatePassword has already confirmed equals
				// newInputField2.
				datas.Add ("password", itemBox.newInputField1.text);

				Dictionary<string, string> headers = new Dictionary<string, string> ();
				headers.Add ("Content-Type", "application/json");

				string url = Http.CreateURL (urlList);

				HttpData data = new HttpData (url);
				data.headers = headers;
				data.datas = datas;
				data.popUp = false;

				data.finishedDelegate = delegate(UnityEngine.Networking.UnityWebRequest www) {

					// The wait dialog is closed first so the result dialog that follows replaces
					// it.
					SceneManager.Instance.Close (null);

					if (www == null) {

						LoadingJobData loadingJobData1 = new LoadingJobData (string.Empty);
						loadingJobData1.dialogType = DialogType.FadeInOrOut;
						loadingJobData1.PutExtra ("message", "连接服务器超时！");

						SceneManager.Instance.LoadingJob (loadingJobData1);

					} else if (www.isError) {

						LoadingJobData loadingJobData2 = new LoadingJobData (string.Empty);
						loadingJobData2.dialogType = DialogType.FadeInOrOut;
						loadingJobData2.PutExtra ("message", "连接服务器失败！");

						SceneManager.Instance.LoadingJob (loadingJobData2);

					} else {

						Debug.Log (www.downloadHandler.text);

						IDictionary responseJson = JsonUtil.FromJson (www.downloadHandler.text);
						if (bool.Parse (responseJson ["success"].ToString ())) {

							// The new password goes into the user record, the database and
							// Register "userpassword". isValidatePassword reads that stored value
							// first on the next change.
							EkInitManager.Instance.User.Password = itemBox.newInputField1.text;
							EkInitManager.Instance.updateData_ek_users (EkInitManager.Instance.User);
							Register.SetString ("userpassword", itemBox.newInputField1.text);

							issuccess = true;

							LoadingJobData loadingJobData3 = new LoadingJobData (string.Empty);
							loadingJobData3.shieldAlpha = 0.3f;
							loadingJobData3.dialogType = DialogType.YesAndDo;
							loadingJobData3.PutExtra ("message", "修改账号密码完成！");

							List<object> delegateParams = new List<object> ();

							// The confirm button clears the form and slides the panel out, which
							// in turn fires FinishDone.
							EkDialogBox1.ButtonDelegate yesButtonClickDelegate = delegate(Boolean value) {

								resetSet ();
								hiddenPasswordBox ();

							};

							delegateParams.Add (yesButtonClickDelegate);

							loadingJobData3.PutExtra ("delegate", delegateParams);

							SceneManager.Instance.LoadingJob (loadingJobData3);

						} else {

							LoadingJobData loadingJobData3 = new LoadingJobData (string.Empty);
							loadingJobData3.dialogType = DialogType.FadeInOrOut;
							loadingJobData3.PutExtra ("message", "修改账号密码失败！");

							SceneManager.Instance.LoadingJob (loadingJobData3);

						}
					}
				};

				HttpManager.Instance.Post (data);
			};

			SceneManager.Instance.LoadingJob (loadingJobData);
		};

		action.Invoke ();
	}

	/// <summary>
	/// When 8 or more codes are recorded for this phone, sending continues only if
	/// codeOvertime(string.Empty) holds, after resetOvertimeCode. Otherwise a too-frequent message
	/// is shown and nothing is sent.
	/// </summary>
	public void SendCode ()
	{
		LoadingJobData loadingJobData;

		EkSetItemBox itemBox = passwordBox.GetComponent<EkSetItemBox> ();

		if (!isValidatePhone ()) {
			return;
		}

		if (EkInitManager.Instance.codeCount (itemBox.phoneInputField.text) >= 8) {
			if (EkInitManager.Instance.codeOvertime (string.Empty)) {
				EkInitManager.Instance.resetOvertimeCode ();
			} else {

				loadingJobData = new LoadingJobData (string.Empty);
				loadingJobData.dialogType = DialogType.FadeInOrOut;
				loadingJobData.PutExtra ("message", "请求验证码过于频繁，请稍候再试！");

				SceneManager.Instance.LoadingJob (loadingJobData);

				return;

			}
		}

		System.Action action = delegate() {

			// The phone is checked again inside the action before posting.
			if (isValidatePhone ()) {

				List<string> urlList = new List<string> ();
				urlList.Add (EkInitManager.Instance.BaseServerUrl);
				urlList.Add ("register");
				urlList.Add ("sendMessageCode");

				Dictionary<string, string> datas = new Dictionary<string, string> ();
				datas.Add ("phone", itemBox.phoneInputField.text);

				Dictionary<string, string> headers = new Dictionary<string, string> ();
				headers.Add ("Content-Type", "application/json");

				string url = Http.CreateURL (urlList);

				HttpData data = new HttpData (url);
				data.headers = headers;
				data.datas = datas;
				data.popUp = false;

				data.finishedDelegate = delegate(UnityEngine.Networking.UnityWebRequest www) {

					// Null or errored responses are ignored without any message.
					if (www != null && !www.isError) {

						IDictionary responseJson = JsonUtil.FromJson (www.downloadHandler.text);
						if (bool.Parse (responseJson ["success"].ToString ())) {

							if (!string.IsNullOrEmpty (responseJson ["code"].ToString ())) {

								// The returned code is stored locally against the phone.
								// isValidateCode later checks it through codeCount and
								// containCode.
								EkInitManager.Instance.inseartData_ek_user_code (itemBox.phoneInputField.text, responseJson ["code"].ToString ());

								// The button stays disabled until Timer brings time back to 0.
								itemBox.codeButton.enabled = false;
								itemBox.codeButtonText.text = "60S";
								time = 60;
								StartCoroutine (Timer ());
							}
						} else {

							LoadingJobData loadingJobData1 = new LoadingJobData (string.Empty);
							loadingJobData1.dialogType = DialogType.FadeInOrOut;
							loadingJobData1.PutExtra ("message", "获取验证码失败，请重新获取验证码！");

							SceneManager.Instance.LoadingJob (loadingJobData1);

						}
					}
				};

				HttpManager.Instance.Post (data);
			}
		};

		action.Invoke ();
	}

	/// <summary>
	/// Checks run in order: old password present, both new fields present, new length at least 6,
	/// new fields matching, then old password equal to the stored one. For example, "abc12" (5
	/// characters) fails the length check and "abc123" passes it. The stored password comes from
	/// Register "userpassword" unless that reads "0", in which case User.Password is used.
	/// CompareTo uses culture-sensitive comparison, and 0 is taken as equal.
	/// </summary>
	bool isValidatePassword ()
	{
		EkSetItemBox itemBox = passwordBox.GetComponent<EkSetItemBox> ();
		itemBox.errorText.text = string.Empty;

		if (string.IsNullOrEmpty (itemBox.oldInputField.text)) {
			itemBox.errorText.text = "旧密码不能为空！";
			return false;
		}

		if (string.IsNullOrEmpty (itemBox.newInputField1.text) ||
			string.IsNullOrEmpty (itemBox.newInputField2.text)) {
			itemBox.errorText.text = "新密码不能为空，请输入您的密码！";
			return false;
		}

		if (itemBox.newInputField1.text.Length <= 5 ||
			itemBox.newInputField2.text.Length <= 5) {
			itemBox.errorText.text = "新密码不能少于6位，请重新输入您的密码！";
			return false;
		}

		if (itemBox.newInputField1.text.CompareTo (itemBox.newInputField2.text) != 0) {
			itemBox.errorText.text = "两次新密码不一致，请重新输入您的密码！";
			return false;
		}

		string password = string.Empty;
		if (Register.GetString ("userpassword", "0") != "0") {
			password = Register.GetString ("userpassword", "0");
		} else {
			password = EkInitManager.Instance.User.Password;
		}

		if (itemBox.oldInputField.text.CompareTo (password) != 0) {
			itemBox.errorText.text = "旧密码输入不正确！";
			return false;
		}

		return true;
	}

	/// <summary>
	/// The phone must be non-empty, equal the stored "phone" value, and match the pattern. The
	/// pattern allows an optional prefix group, then a listed three-digit start and eight more
	/// digits. Example: "13812345678" matches 13[0-9] with "138", then "12345678".
	/// </summary>
	bool isValidatePhone ()
	{
		EkSetItemBox itemBox = passwordBox.GetComponent<EkSetItemBox> ();
		itemBox.errorText.text = string.Empty;

		if (string.IsNullOrEmpty (itemBox.phoneInputField.text)) {
			itemBox.errorText.text = "手机号码不能为空，请输入您的手机号码！";
			return false;
		}

		//检验手机号码和登录账号
		if (Register.GetString ("phone", "0").CompareTo (itemBox.phoneInputField.text) != 0) {
			itemBox.errorText.text = "手机号码与登录账号不一致！";
			return false;
		}

		Regex RegexPhone = new Regex ("^(0|86|17951)?(13[0-9]|15[012356789]|17[678]|18[0-9]|14[57])[0-9]{8}$");
		if (!RegexPhone.IsMatch (itemBox.phoneInputField.text)) {
			itemBox.errorText.text = "手机号格式不对，请重新输入！";
			return false;
		}

		return true;
	}

	/// <summary>
	/// Applies only the pattern check and sets no message, though it still clears errorText.
	/// </summary>
	bool isValidatePhone2 ()
	{
		EkSetItemBox itemBox = passwordBox.GetComponent<EkSetItemBox> ();
		itemBox.errorText.text = string.Empty;

		Regex RegexPhone = new Regex ("^(0|86|17951)?(13[0-9]|15[012356789]|17[678]|18[0-9]|14[57])[0-9]{8}$");
		if (!RegexPhone.IsMatch (itemBox.phoneInputField.text)) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Requires a non-empty code, at least one code recorded for this phone, and a match through
	/// containCode. A matching code is then rejected if codeOvertime reports it expired.
	/// </summary>
	bool isValidateCode ()
	{
		EkSetItemBox itemBox = passwordBox.GetComponent<EkSetItemBox> ();
		itemBox.errorText.text = string.Empty;

		if (string.IsNullOrEmpty (itemBox.codeInputField.text)) {
			itemBox.errorText.text = "验证码不能为空，请输入您的验证码！";
			return false;
		}

		if (EkInitManager.Instance.codeCount (itemBox.phoneInputField.text) == 0) {
			itemBox.errorText.text = "还没有获取验证码？请点击获取验证码！";
			return false;
		}

		if (EkInitManager.Instance.containCode (itemBox.phoneInputField.text, itemBox.codeInputField.text)) {
			if (EkInitManager.Instance.codeOvertime (itemBox.codeInputField.text)) {
				itemBox.errorText.text = "验证码已失效，请重新获取验证码！";
				return false;
			}
		} else {
			itemBox.errorText.text = "验证码不正确，请重新输入！";
			return false;
		}

		return true;
	}

	/// <summary>
	/// Ticks once per second while time &gt; 0. Starting from 60 it shows "59S" down to "1S", then
	/// re-enables the button with the resend label when time reaches 0.
	/// </summary>
	public IEnumerator Timer ()
	{
		EkSetItemBox itemBox = passwordBox.GetComponent<EkSetItemBox> ();
		while (time > 0) {
			yield return new WaitForSeconds (1f);
			time--;
			if (time == 0) {
				itemBox.codeButton.enabled = true;
				itemBox.codeButtonText.text = "重新发送";
			} else {
				itemBox.codeButtonText.text = time.ToString () + "S";
			}
		}
	}

	/// <summary>
	/// Runs after Awake, resetting the form and activating the panel object.
	/// </summary>
	void Start ()
	{
		Debug.Log ("EkSetAboutBox Start");
		resetSet ();
		passwordBox.SetActive (true);
	}

	/// <summary>
	/// Resets the form before every slide-in so stale input and errors are cleared.
	/// </summary>
	public void showPasswordBox ()
	{
		Debug.Log ("showRootCategoryBox");
		resetSet ();
		StartCoroutine (MoveIn (passwordBox, 0));
	}

	public void hiddenPasswordBox ()
	{
		StartCoroutine (MoveOut (passwordBox));
	}

	/// <summary>
	/// The time parameter shadows the countdown field and is only the start delay in seconds.
	/// </summary>
	IEnumerator MoveIn (GameObject box, float time)
	{
		yield return new WaitForSeconds (time);
		GEAnim anim = box.GetComponent<GEAnim> ();
		anim.Reset ();
		anim.MoveIn (eGUIMove.SelfAndChildren);
	}

	/// <summary>
	/// Waits one frame, then sets AnimDone before MoveOut starts, so the callback is in place when
	/// the animation finishes.
	/// </summary>
	IEnumerator MoveOut (GameObject box)
	{
		yield return null;
		GEAnim anim = box.GetComponent<GEAnim> ();
		anim.AnimDone = delegate {
			if (FinishDone != null) {
				FinishDone ();
			}
		};
		anim.MoveOut (eGUIMove.SelfAndChildren);
	}

	/// <summary>
	/// This and the other value-changed handlers ignore the new text and only clear a visible error
	/// message.
	/// </summary>
	private void phoneOnValueChanged (string str)
	{
		EkSetItemBox itemBox = passwordBox.GetComponent<EkSetItemBox> ();
		if (!string.IsNullOrEmpty (itemBox.errorText.text)) {
			itemBox.errorText.text = string.Empty;
		}
	}

	private void oldOnValueChanged (string str)
	{
		EkSetItemBox itemBox = passwordBox.GetComponent<EkSetItemBox> ();
		if (!string.IsNullOrEmpty (itemBox.errorText.text)) {
			itemBox.errorText.text = string.Empty;
		}
	}

	private void newOnValueChanged1 (string str)
	{
		EkSetItemBox itemBox = passwordBox.GetComponent<EkSetItemBox> ();
		if (!string.IsNullOrEmpty (itemBox.errorText.text)) {
			itemBox.errorText.text = string.Empty;
		}
	}

	private void newOnValueChanged2 (string str)
	{
		EkSetItemBox itemBox = passwordBox.GetComponent<EkSetItemBox> ();
		if (!string.IsNullOrEmpty (itemBox.errorText.text)) {
			itemBox.errorText.text = string.Empty;
		}
	}

	private void codeOnValueChanged (string str)
	{
		EkSetItemBox itemBox = passwordBox.GetComponent<EkSetItemBox> ();
		if (!string.IsNullOrEmpty (itemBox.errorText.text)) {
			itemBox.errorText.text = string.Empty;
		}
	}
}
