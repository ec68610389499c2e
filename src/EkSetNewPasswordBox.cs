/*
 * Drives a panel where a signed-in user sets a new account password after SMS verification. Button
 * clicks run phone, password and code validators, and each validator writes its message into the
 * shared error text. A code request posts the phone number to the server, stores the returned code
 * locally and starts a 60-second countdown held in the time field. Submitting needs a known user
 * id, which checkUserId fetches while the register still holds "0"; it then posts the new password
 * and, on success, updates the local user record and the register. Showing and hiding run as
 * GEAnim moves, and FinishDone fires after the hide animation ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ElroLin;
using EvroRo;
using UnityEngine;
using UnityEngine.UI;

public class EkSetNewPasswordBox : MonoBehaviour
{
		[SerializeField]
		private GameObject passwordBox;

		/// <summary>
		/// Seconds left on the code-request countdown. 0 means no countdown is running, and
		/// resetSet checks this before restoring the button label.
		/// </summary>
		private int time;

		private FinishDelegate mFinishDone;

		/// <summary>
		/// Set to true only after a successful password update; Awake clears it.
		/// </summary>
		private bool issuccess;

		/// <summary>
		/// MoveOut calls this once the hide animation completes. When it is null, nothing is
		/// called.
		/// </summary>
		public FinishDelegate FinishDone {
				get {
						return this.mFinishDone;
				}
				set {
						this.mFinishDone = value;
				}
		}

		/// <summary>
		/// Awake runs once per component, so the two button listeners are added here once and do
		/// not stack when the object is re-enabled.
		/// </summary>
		private void Awake ()
		{
				time = 0;
				issuccess = false;
				EkSetItemBox itemBox = passwordBox.GetComponent<EkSetItemBox> ();
				itemBox.codeButton.onClick.AddListener (delegate() {
						SendCode ();
				});
				itemBox.submitButton.onClick.AddListener (delegate() {
						submitButtonClick ();
				});
		}

		/// <summary>
		/// Input listeners are attached on each enable and removed in OnDisable, so every
		/// enable/disable cycle leaves one copy of each handler.
		/// </summary>
		private void OnEnable ()
		{
				EkSetItemBox itemBox = passwordBox.GetComponent<EkSetItemBox> ();
				itemBox.phoneInputField.onValueChanged.AddListener (phoneOnValueChanged);
				itemBox.codeInputField.onValueChanged.AddListener (codeOnValueChanged);
				itemBox.newInputField1.onValueChanged.AddListener (newOnValueChanged1);
				itemBox.newInputField2.onValueChanged.AddListener (newOnValueChanged2);
		}

		/// <summary>
		/// RemoveAllListeners drops every script-added listener on these fields, not only the ones
		/// OnEnable attached.
		/// </summary>
		private void OnDisable ()
		{
				EkSetItemBox itemBox = passwordBox.GetComponent<EkSetItemBox> ();
				itemBox.phoneInputField.onValueChanged.RemoveAllListeners ();
				itemBox.codeInputField.onValueChanged.RemoveAllListeners ();
				itemBox.newInputField1.onValueChanged.RemoveAllListeners ();			
				itemBox.newInputField2.onValueChanged.RemoveAllListeners ();
		}

		/// <summary>
		/// Clears every field and the error text, but keeps the countdown label while time is above
		/// 0 so a running Timer is not overwritten. The phone field is refilled from the stored
		/// "phone" entry; when none is stored, the default "0" is not empty, so the field shows
		/// "0".
		/// </summary>
		public void resetSet ()
		{
				EkSetItemBox itemBox = passwordBox.GetComponent<EkSetItemBox> ();
				itemBox.errorText.text = string.Empty;
				itemBox.phoneInputField.text = string.Empty;
				itemBox.codeInputField.text = string.Empty;
				if (time == 0) {
						itemBox.codeButtonText.text = "获取验证码";
				}
				itemBox.newInputField1.text = string.Empty;
				itemBox.newInputField2.text = string.Empty;
				itemBox.phoneInputField.keyboardType = TouchScreenKeyboardType.NamePhonePad;
				itemBox.codeInputField.keyboardType = TouchScreenKeyboardType.NamePhonePad;
				if (!string.IsNullOrEmpty (ElroLin.Register.GetString ("phone", "0"))) {
						itemBox.phoneInputField.text = ElroLin.Register.GetString ("phone", "0");
				}
		}

		/// <summary>
		/// Acts only while the stored userid is "0". It posts a client timestamp to
		/// register/checkuser, stores the returned userid and datavalue when the id is non-zero,
		/// and merges any udata activity record into the local table. After a parsed response it
		/// schedules itself again in 3 seconds while userid is still "0". Null or error responses
		/// show a message and return without rescheduling.
		/// </summary>
		public void checkUserId ()
		{
				Action startAction = delegate() {
						if (Application.internetReachability != NetworkReachability.NotReachable) {
								String clientdate;
								// The value is a ticks string; stored clientdate values are parsed
								// back the same way with new DateTime(long) below.
								clientdate = DateTime.Now.Ticks.ToString ();
					
								List<string> urlPaths1 = new List<string> ();
								urlPaths1.Add (EkInitManager.Instance.BaseServerUrl);
								urlPaths1.Add ("register");
								urlPaths1.Add ("checkuser");
					
								Dictionary<string, string> datas1 = new Dictionary<string, string> ();
								datas1 ["regclientdate"] = clientdate;

								Dictionary<string, string> headers1 = new Dictionary<string, string> ();
								headers1 ["Content-Type"] = "application/json";

								string url1 = Http.CreateURL (urlPaths1, null, null);
								HttpData httpData1 = new HttpData (url1);
								httpData1.headers = headers1;
								httpData1.datas = datas1;
								httpData1.popUp = false;
								httpData1.finishedDelegate = delegate(UnityEngine.Networking.UnityWebRequest www) {
										if (www == null) {
												LoadingJobData jobData1 = new LoadingJobData (string.Empty);
												jobData1.dialogType = DialogType.FadeInOrOut;
												jobData1.PutExtra ("message", "连接用户服务器失败！");
												SceneManager.Instance.LoadingJob (jobData1);
												return;
										} else if (www.isError) {
												LoadingJobData jobData1 = new LoadingJobData (string.Empty);
												jobData1.dialogType = DialogType.FadeInOrOut;
												jobData1.PutExtra ("message", "连接用户服务器超时！");
												SceneManager.Instance.LoadingJob (jobData1);
												return;
										}
										Debug.Log (www.downloadHandler.text);
										IDictionary dict1 = JsonUtil.FromJson (www.downloadHandler.text);
										if (bool.Parse (dict1 ["success"].ToString ())) {
												// A zero userid leaves the register untouched, so
												// the retry at the end of the callback fires.
												if (int.Parse (dict1 ["userid"].ToString ()) != 0) {
														Register.SetString ("randomid", dict1 ["datavalue"].ToString ());
														Register.SetString ("userid", dict1 ["userid"].ToString ());
												}
                                                
												if (dict1 ["udata"] != null) {
														String selectString = "WHERE userid = " + Register.GetString ("userid", "0");
														ek_user_activity[] DBs = EkInitManager.Instance.selectData_ek_user_activity (selectString);
														// A null result means there is no local row for this
														// user, so the server record is inserted with
														// Systemid copied from its Id.
														if (DBs == null) {
																IDictionary dict2 = dict1 ["udata"] as IDictionary;
																ek_user_activity user_activity = JsonUtil.FromJson<ek_user_activity> (dict2);
																user_activity.Systemid = user_activity.Id;
																EkInitManager.Instance.inseartData_ek_user_activity (user_activity);
														} else {
																ek_user_activity db = DBs [0];
																IDictionary dict2 = dict1 ["udata"] as IDictionary;
                                                    
																string db_time = db.Clientdate;
																DateTime db_date = new DateTime (long.Parse (db_time));
																DateTime dict_date = new DateTime (long.Parse (dict2 ["clientdate"].ToString ()));
																TimeSpan db_span = DateTime.Now - db_date;
																TimeSpan dict_span = DateTime.Now - dict_date;
																// Compares the whole days elapsed since each
																// record's clientdate, and replaces the local row
																// when it is at least as old. Example: local 5 days
																// and server 2 days gives 5 >= 2, so it is replaced;
																// 3 and 3 is also replaced; local 1 and server 4
																// keeps the local row.
																if (db_span.Days >= dict_span.Days) {
																		EkInitManager.Instance.deleteData_ek_user_activity (db);
																		ek_user_activity user_activity = JsonUtil.FromJson<ek_user_activity> (dict2);
																		user_activity.Systemid = user_activity.Id;
																		EkInitManager.Instance.inseartData_ek_user_activity (user_activity);
																}
														}

														// Runs after either branch, even when no row
														// changed.
														EkInitManager.Instance.initCloudDB ();

												}
										}
										if (Register.GetString ("userid", "0") == "0") {
												// Invoke finds the method by name, so renaming
												// checkUserId stops the retry without any compile
												// error.
												Invoke ("checkUserId", 3f);
										}
								};
								HttpManager.Instance.Post (httpData1);
						}
				};

				if (Register.GetString ("userid", "0") == "0") {
						startAction.Invoke ();
				}
		}

		/// <summary>
		/// Checks run in the order phone, password, code. Each validator clears errorText first, so
		/// the message shown comes from the first check that fails. Without a user id it starts the
		/// lookup and returns, and the user must submit again once the id has arrived.
		/// </summary>
		public void submitButtonClick ()
		{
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

				Action SubmitAction = delegate() {
						LoadingJobData loadingJobData = new LoadingJobData (string.Empty);
						loadingJobData.PutExtra ("message", "请稍等...");
						// The password post is sent only from the loading dialog's finished
						// callback, so the request starts after that dialog is up.
						loadingJobData.finishedDelegate = delegate(List<object> objectList, LoadingJobController loadingJobController) {
								String clientdate;
								clientdate = DateTime.Now.Ticks.ToString ();
			
								List<string> urlPaths = new List<string> ();
								urlPaths.Add (EkInitManager.Instance.BaseServerUrl);
								urlPaths.Add ("register");
								urlPaths.Add ("updatepassword");

								Dictionary<string, string> datas = new Dictionary<string, string> ();
								datas ["userid"] = Register.GetString ("userid", "0");
								datas ["password"] = itemBox.newInputField1.text;
								
								Dictionary<string, string> headers = new Dictionary<string, string> ();
								headers ["Content-Type"] = "application/json";
								
								string url = Http.CreateURL (urlPaths, null, null);
								HttpData httpData = new HttpData (url);
								httpData.headers = headers;
								httpData.datas = datas;
								httpData.popUp = false;
								httpData.finishedDelegate = delegate(UnityEngine.Networking.UnityWebRequest www) {
										// The loading dialog is closed before any result dialog,
										// on every outcome.
										SceneManager.Instance.Close (null);
										if (www == null) {
												LoadingJobData jobData1 = new LoadingJobData (string.Empty);
												jobData1.dialogType = DialogType.FadeInOrOut;
												jobData1.PutExtra ("message", "连接服务器超时！");
												SceneManager.Instance.LoadingJob (jobData1);
												return;
										} else if (www.isError) {
												LoadingJobData jobData1 = new LoadingJobData (string.Empty);
												jobData1.dialogType = DialogType.FadeInOrOut;
												jobData1.PutExtra ("message", "连接服务器失败！");
												SceneManager.Instance.LoadingJob (jobData1);
												return;
										}
										Debug.Log (www.downloadHandler.text);
										IDictionary dict1 = JsonUtil.FromJson (www.downloadHandler.text);
										if (bool.Parse (dict1 ["success"].ToString ())) {
												// The new password is read from the input field
												// again at response time, not at click time.
												EkInitManager.Instance.User.Password = itemBox.newInputField1.text;
												EkInitManager.Instance.updateData_ek_users (EkInitManager.Instance.User);
												Register.SetString ("userpassword", itemBox.newInputField1.text);
												EkInitManager.Instance.processAssignment ((int)Assignment.user, EkLessonExtraConstant.formatDate2 (), "1528");
												issuccess = true;
												LoadingJobData jobData = new LoadingJobData (string.Empty);
												jobData.shieldAlpha = 0.3f;
												jobData.dialogType = DialogType.YesAndDo;
												jobData.PutExtra ("message", "设置账号密码完成！");
												List<object> objectList = new List<object> ();
												// Pressing OK on the confirmation resets the form
												// and plays the hide animation, and its end in turn
												// triggers FinishDone.
												EkDialogBox1.ButtonDelegate OKDelegate = delegate(bool b) {
														resetSet ();
														hiddenNewPasswordBox ();
												};
												objectList.Add (OKDelegate);
												jobData.PutExtra ("delegate", objectList);
												SceneManager.Instance.LoadingJob (jobData);
										} else {
												LoadingJobData jobData = new LoadingJobData (string.Empty);
												jobData.dialogType = DialogType.FadeInOrOut;
												jobData.PutExtra ("message", "设置账号密码失败！");
												SceneManager.Instance.LoadingJob (jobData);
										}
								};
								HttpManager.Instance.Post (httpData);
						};
						SceneManager.Instance.LoadingJob (loadingJobData);
								
				};
		
				SubmitAction.Invoke ();

		}

		/// <summary>
		/// Rate limit: once codeCount for this phone reaches 8, a request goes ahead only if
		/// codeOvertime("") returns true, and resetOvertimeCode runs first. Otherwise a fade
		/// message is shown and nothing is sent.
		/// </summary>
		public void SendCode ()
		{
				EkSetItemBox itemBox = passwordBox.GetComponent<EkSetItemBox> ();
				if (!isValidatePhone ()) {
						return;
				}

				if (EkInitManager.Instance.codeCount (itemBox.phoneInputField.text) >= 8) {
						if (EkInitManager.Instance.codeOvertime (string.Empty)) {
								EkInitManager.Instance.resetOvertimeCode ();
						} else {
								LoadingJobData jobData = new LoadingJobData (string.Empty);
								jobData.dialogType = DialogType.FadeInOrOut;
								jobData.PutExtra ("message", "请求验证码过于频繁，请稍候再试！");
								SceneManager.Instance.LoadingJob (jobData);
								return;
						}
				}
		
				Action SendCodeAction = delegate() {
						// The phone number is validated again inside the action before the request
						// is built.
						if (isValidatePhone ()) {
								List<string> urlPaths = new List<string> ();
								urlPaths.Add (EkInitManager.Instance.BaseServerUrl);
								urlPaths.Add ("register");
								urlPaths.Add ("sendMessageCode");
				
								Dictionary<string, string> datas = new Dictionary<string, string> ();
								datas ["phone"] = itemBox.phoneInputField.text;
				
								Dictionary<string, string> headers = new Dictionary<string, string> ();
								headers ["Content-Type"] = "application/json";
				
								string url = Http.CreateURL (urlPaths, null, null);
								HttpData httpData = new HttpData (url);
								httpData.headers = headers;
								httpData.datas = datas;
								httpData.popUp = false;
								httpData.finishedDelegate = delegate(UnityEngine.Networking.UnityWebRequest www) {
										// Network failures return here without a message, and the
										// code button stays enabled.
										if (www == null) {
												return;
										} else if (www.isError) {
												return;
										}
										IDictionary dict1 = JsonUtil.FromJson (www.downloadHandler.text);
										if (bool.Parse (dict1 ["success"].ToString ())) {
												// The code is stored locally so isValidateCode can
												// check it without another request; the button is
												// then disabled and a 60-second Timer started. A
												// success reply with an empty code changes nothing.
												if (!string.IsNullOrEmpty (dict1 ["code"].ToString ())) {
														EkInitManager.Instance.inseartData_ek_user_code (itemBox.phoneInputField.text, dict1 ["code"].ToString ());
														itemBox.codeButton.enabled = false;
														itemBox.codeButtonText.text = "60S";
														time = 60;
														StartCoroutine (Timer ());
												}
										} else {
												LoadingJobData jobData = new LoadingJobData (string.Empty);
												jobData.dialogType = DialogType.FadeInOrOut;
												jobData.PutExtra ("message", "获取验证码失败，请重新获取验证码！");
												SceneManager.Instance.LoadingJob (jobData);
										}
								};
								HttpManager.Instance.Post (httpData);
						}
				};

				SendCodeAction.Invoke ();
		
		}
	
		private bool isValidatePassword ()
		{
				EkSetItemBox itemBox = passwordBox.GetComponent<EkSetItemBox> ();
				itemBox.errorText.text = string.Empty;
				if (string.IsNullOrEmpty (itemBox.newInputField1.text) || string.IsNullOrEmpty (itemBox.newInputField2.text)) {
						itemBox.errorText.text = "密码不能为空，请输入您的密码！";
						return false;
				}
				// Length <= 5 enforces a minimum of 6 characters: "abc12" (5) is rejected and
				// "abc123" (6) passes. After that, a non-zero CompareTo means the two entries
				// differ.
				if (itemBox.newInputField1.text.Length <= 5 || itemBox.newInputField2.text.Length <= 5) {
						itemBox.errorText.text = "密码不能少于6位，请重新输入您的密码！";
						return false;
				}
				if (itemBox.newInputField1.text.CompareTo (itemBox.newInputField2.text) != 0) {
						itemBox.errorText.text = "两次密码不一致，请重新输入您的密码！";
						return false;
				}
				return true;
		}

		private bool isValidatePhone ()
		{
				EkSetItemBox itemBox = passwordBox.GetComponent<EkSetItemBox> ();
				itemBox.errorText.text = string.Empty;
				if (string.IsNullOrEmpty (itemBox.phoneInputField.text)) {
						itemBox.errorText.text = "手机号码不能为空，请输入您的手机号码！";
						return false;
				}
		
				// The entered phone must equal the stored login phone exactly before its format is
				// checked.
				if (ElroLin.Register.GetString ("phone", "0").CompareTo (itemBox.phoneInputField.text) != 0) {
						itemBox.errorText.text = "手机号码与登录账号不一致！";
						return false;
				}
		
				// Accepts an optional prefix of 0, 86 or 17951, then a three-digit start from the
				// listed ranges, then exactly 8 digits. Example: "13812345678" matches as 138 plus
				// 8 digits, "8613812345678" matches with the prefix, and "12812345678" fails
				// because 12 is not a listed start.
				Regex rx = new Regex (@"^(0|86|17951)?(13[0-9]|15[012356789]|17[678]|18[0-9]|14[57])[0-9]{8}$");
				if (!rx.IsMatch (itemBox.phoneInputField.text)) {
						itemBox.errorText.text = "手机号格式不对，请重新输入！";
						return false;
				}
				return true;
		}

		/// <summary>
		/// Format-only check: it clears the error text but sets no message on failure and skips the
		/// login-phone match.
		/// </summary>
		private bool isValidatePhone2 ()
		{
				EkSetItemBox itemBox = passwordBox.GetComponent<EkSetItemBox> ();
				itemBox.errorText.text = string.Empty;

				Regex rx = new Regex (@"^(0|86|17951)?(13[0-9]|15[012356789]|17[678]|18[0-9]|14[57])[0-9]{8}$");
				if (!rx.IsMatch (itemBox.phoneInputField.text)) {
						return false;
				}
				return true;
		}

		/// <summary>
		/// Passes only when the code is non-empty, at least one code is stored for this phone, the
		/// entered code is among those stored, and codeOvertime does not report it as expired.
		/// </summary>
		private bool isValidateCode ()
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
		/// Waits one second per step while time is above 0. The label goes from "59S" down to "1S",
		/// and when time reaches 0 the button is re-enabled with the resend label. Starting from
		/// 60, the loop ends after 60 waits.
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
		/// Fills the form with its initial state and activates the panel.
		/// </summary>
		void Start ()
		{
				Debug.Log ("EkSetAboutBox Start");	
				resetSet ();
				passwordBox.SetActive (true);
		}

		/// <summary>
		/// Resets the form first so the panel slides in clean; a delay of 0 starts the move on the
		/// coroutine's next step.
		/// </summary>
		public void showNewPasswordBox ()
		{
				Debug.Log ("showRootCategoryBox");	
				resetSet ();
				StartCoroutine (MoveIn (passwordBox, 0));
		}

		public void hiddenNewPasswordBox ()
		{
				StartCoroutine (MoveOut (passwordBox));		
		}
		
		/// <summary>
		/// Reset is called before MoveIn so the animation starts from its initial position.
		/// </summary>
		IEnumerator MoveIn (GameObject box, float time)
		{
				yield return new WaitForSeconds (time);
				GEAnim anim = box.GetComponent<GEAnim> ();
				anim.Reset ();
				anim.MoveIn (eGUIMove.SelfAndChildren);
		}
	
		/// <summary>
		/// Waits one frame, then sets AnimDone before MoveOut so the callback is in place when the
		/// animation ends; this replaces any earlier AnimDone on that component.
		/// </summary>
		IEnumerator MoveOut (GameObject box)
		{
				yield return null;
				GEAnim anim = box.GetComponent<GEAnim> ();
				anim.AnimDone = delegate() {
						if (FinishDone != null) {
								FinishDone ();
						}
				};
				anim.MoveOut (eGUIMove.SelfAndChildren);
		}


		/// <summary>
		/// Clears a stale error as soon as the user edits this field.
		/// </summary>
		void phoneOnValueChanged (string str)
		{
				EkSetItemBox itemBox = passwordBox.GetComponent<EkSetItemBox> ();
				if (!string.IsNullOrEmpty (itemBox.errorText.text)) {
						itemBox.errorText.text = string.Empty;
				}
		}
	
		void oldOnValueChanged (string str)
		{
				EkSetItemBox itemBox = passwordBox.GetComponent<EkSetItemBox> ();
				if (!string.IsNullOrEmpty (itemBox.errorText.text)) {
						itemBox.errorText.text = string.Empty;
				}
		}
	
		void newOnValueChanged1 (string str)
		{
				EkSetItemBox itemBox = passwordBox.GetComponent<EkSetItemBox> ();
				if (!string.IsNullOrEmpty (itemBox.errorText.text)) {
						itemBox.errorText.text = string.Empty;
				}
		}

		void newOnValueChanged2 (string str)
		{
				EkSetItemBox itemBox = passwordBox.GetComponent<EkSetItemBox> ();
				if (!string.IsNullOrEmpty (itemBox.errorText.text)) {
						itemBox.errorText.text = string.Empty;
				}
		}

		void codeOnValueChanged (string str)
		{
				EkSetItemBox itemBox = passwordBox.GetComponent<EkSetItemBox> ();
				if (!string.IsNullOrEmpty (itemBox.errorText.text)) {
						itemBox.errorText.text = string.Empty;
				}
		}

		/// <summary>
		/// Signature for FinishDone: no arguments and no result.
		/// </summary>
		public delegate void FinishDelegate ();
}
