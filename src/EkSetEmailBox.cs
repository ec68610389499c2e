/*
 * Binds an email address to the signed-in account, gated by an SMS code sent to the phone number
 * stored under the "phone" registry key. Awake wires the panel's send-code and submit buttons.
 * SendCode posts the phone number, stores the code the server returns and starts the 60-second
 * Timer; the shared time field also tells resetSet whether a countdown is running.
 * submitButtonClick checks the phone, then the email, then the code, makes sure a user id exists
 * through checkUserId, and then posts the email behind a waiting dialog. hiddenEmailBox animates
 * the panel out and calls FinishDone once the animation ends.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine.UI;

using ElroLin;
using EvroRo;

/// <summary>
/// Expects emailBox to carry both an EkSetItemBox and a GEAnim component; each method fetches
/// EkSetItemBox again rather than caching it.
/// </summary>
public class EkSetEmailBox : MonoBehaviour {

	/// <summary>
	/// Callback raised by MoveOut once the panel's move-out animation has finished.
	/// </summary>
	public delegate void FinishDelegate();
	private FinishDelegate mFinishDone;

	[SerializeField]
	private GameObject emailBox;
	/// <summary>
	/// Seconds left in the resend countdown. SendCode sets it to 60 and Timer lowers it to 0; 0
	/// means no countdown is running.
	/// </summary>
	int time;
	/// <summary>
	/// Set to true only after the server confirms the email binding.
	/// </summary>
	bool issuccess;

	public FinishDelegate FinishDone
	{
		get { return this.mFinishDone; }
		set { this.mFinishDone = value; }
	}

	/// <summary>
	/// Button listeners are added here and not in OnEnable, so they are registered once and not
	/// again on each enable.
	/// </summary>
	void Awake ()
	{
		this.time = 0;
		issuccess = false;
		EkSetItemBox itemBox = this.emailBox.GetComponent<EkSetItemBox> ();
		itemBox.codeButton.onClick.AddListener (() => {
			//点击发送验证码
			this.SendCode ();
		});
		itemBox.submitButton.onClick.AddListener (() => {
			//点击确认按钮
			this.submitButtonClick();
		});
	}

	/// <summary>
	/// Input listeners are added on every enable and cleared in OnDisable, so each field keeps a
	/// single runtime listener across enable cycles.
	/// </summary>
	void OnEnable()
	{
		EkSetItemBox itemBox = this.emailBox.GetComponent<EkSetItemBox>();
		//input change event
		itemBox.phoneInputField.onValueChanged.AddListener(phoneOnValueChanged);
		itemBox.codeInputField.onValueChanged.AddListener(codeOnValueChanged);
	}

	void OnDisable()
	{
		EkSetItemBox itemBox = this.emailBox.GetComponent<EkSetItemBox>();
		itemBox.phoneInputField.onValueChanged.RemoveAllListeners();
		itemBox.codeInputField.onValueChanged.RemoveAllListeners();
	}

	//初始化状态
	public void resetSet()
	{
		EkSetItemBox itemBox = this.emailBox.GetComponent<EkSetItemBox>();
		//提示错误信息
		itemBox.errorText.text = String.Empty;
		//手机号
		itemBox.phoneInputField.text = String.Empty;
		//验证码
		itemBox.codeInputField.text = String.Empty;
		// The button label is restored only when no countdown runs, so a live "NS" label from
		// Timer is not overwritten.
		if (time == 0)
		{
			itemBox.codeButtonText.text = "获取验证码";
		}
		itemBox.emailInputField.text = String.Empty;
		//设置键盘
		itemBox.phoneInputField.keyboardType = TouchScreenKeyboardType.NamePhonePad;
		itemBox.codeInputField.keyboardType = TouchScreenKeyboardType.NamePhonePad;

		// Prefills the stored phone so that the field matches the comparison isValidatePhone makes
		// against the same key.
		if (!String.IsNullOrEmpty (Register.GetString ("phone", "0"))) 
		{
			itemBox.phoneInputField.text = Register.GetString ("phone", "0");
		} 
	}

	/// <summary>
	/// Fetches a user id from the server only while the stored userid is "0". It keeps retrying
	/// itself every 3 seconds until a nonzero id is stored.
	/// </summary>
	public void checkUserId()
	{
		//创建用户数据
		Action action = new Action(()=>{
			
			// With no network nothing is sent and no retry is scheduled.
			if (Application.internetReachability != NetworkReachability.NotReachable)    //是否网络通
			{
				string regclientdate;
				// Sends the client time as DateTime ticks, which are 100-nanosecond steps since
				// year 1.
				regclientdate = DateTime.Now.Ticks.ToString();
				List<string> urls1 = new List<string>();
				urls1.Add(EkInitManager.Instance.BaseServerUrl);
				urls1.Add("register");
				urls1.Add("checkuser");
				Dictionary<string, string> param1 = new Dictionary<string,string>();
				param1.Add("regclientdate",regclientdate);
				Dictionary<string, string> header1 = new Dictionary<string, string>();
				header1.Add("Content-Type", "application/json");
				string url1 = Http.CreateURL(urls1, null, null);
				HttpData hd1 = new HttpData(url1);
				hd1.headers = header1;
				hd1.datas = param1;
				hd1.popUp = false;
				hd1.finishedDelegate = delegate (UnityWebRequest www) 
				{
					if (www == null)
					{
						LoadingJobData lkd = new LoadingJobData(string.Empty);
						lkd.dialogType = DialogType.FadeInOrOut;
						lkd.PutExtra("message", "连接用户服务器失败！");
						SceneManager.Instance.LoadingJob(lkd, null, null);
						return;
					}

					if (www.isError)
					{
						LoadingJobData lkd = new LoadingJobData(string.Empty);
						lkd.dialogType = DialogType.FadeInOrOut;
						lkd.PutExtra("message", "连接用户服务器超时！");
						SceneManager.Instance.LoadingJob(lkd, null, null);
					}
					else
					{
						Debug.Log(www.downloadHandler.text);

						IDictionary iDictionary = JsonUtil.FromJson(www.downloadHandler.text);
						
						// Boolean.Parse throws unless the value reads True or False, ignoring
						// case.
						bool success = Boolean.Parse(iDictionary["success"].ToString());

						if (success == true)
						{
							// An id of 0 leaves the registry untouched, so the retry at the end of
							// this callback fires again.
							if (Int32.Parse(iDictionary ["userid"].ToString()) != 0) 
							{
								Register.SetString ("randomid", iDictionary ["datavalue"].ToString ());
								Register.SetString ("userid", iDictionary ["userid"].ToString ());

							}

							if (iDictionary["udata"] != null)
							{
								//判断有没有当前用户
								long useridValue;
								// If parsing fails, useridValue stays 0. The WHERE clause is built
								// from a parsed number, so it holds only digits.
								Int64.TryParse (Register.GetString ("userid", "0"), out useridValue);
								string where = "WHERE userid = " + useridValue.ToString ();
								ek_user_activity[] ek_user_activitys = EkInitManager.Instance.selectData_ek_user_activity (where);
								// A null result means there is no local activity row. The server
								// copy is inserted with Systemid taken from Id.
								if (ek_user_activitys == null) 
								{
									IDictionary idata = iDictionary ["udata"] as IDictionary;
									ek_user_activity ekua = JsonUtil.FromJson<ek_user_activity>(idata);
									ekua.Systemid = ekua.Id;
									//插入
									EkInitManager.Instance.inseartData_ek_user_activity (ekua);
								}
								else
								{
									//服务器存储的客户端生成时间
									ek_user_activity server_ekua = ek_user_activitys[0];
									IDictionary idata = iDictionary ["udata"] as IDictionary;
									string lastdate = server_ekua.Clientdate;
									// Both clientdate values are read as DateTime ticks.
									DateTime lastdate_dateTime = new DateTime (Int64.Parse (lastdate));
									DateTime newdate_dateTime = new DateTime (Int64.Parse (idata ["clientdate"].ToString ()));

									TimeSpan z_lastdate_dateTime = DateTime.Now-lastdate_dateTime;
									TimeSpan z_newdate_dateTime = DateTime.Now-newdate_dateTime;

									// Compares whole days elapsed and replaces the local row when
									// it is at least as old. Example: local 10 days old and server
									// 3 days old gives 10 >= 3, so the row is replaced. Local 2
									// and server 5 keeps the local row. Two rows from the same day
									// give 0 >= 0, so the row is replaced.
									if (z_lastdate_dateTime.Days >= z_newdate_dateTime.Days) {
										//删除老的
										EkInitManager.Instance.deleteData_ek_user_activity (server_ekua);

										ek_user_activity ekua = JsonUtil.FromJson<ek_user_activity>(idata);
										ekua.Systemid = ekua.Id;
										//插入
										EkInitManager.Instance.inseartData_ek_user_activity (ekua);
									}
								}

								//初始化CloudDB
								EkInitManager.Instance.initCloudDB();

							}
						} 
						// Runs whether or not success was true. Any response that leaves userid at
						// "0" schedules another attempt through Invoke by method name.
						if (Register.GetString ("userid", "0") == "0") 
						{
							this.Invoke ("checkUserId", 3f);
						}
					}
				};
				HttpManager.Instance.Post(hd1, null);
			}
		});
		//判断有没有userid
		if (Register.GetString ("userid", "0") == "0") 
		{
			action();
		}
	}

	/// <summary>
	/// Each validator clears errorText first, so only the first failing check's message stays
	/// shown.
	/// </summary>
	public void submitButtonClick()
	{
		//绑定邮箱点击确定按钮

		EkSetItemBox itemBox = this.emailBox.GetComponent<EkSetItemBox>();
		//验证
		if (!this.isValidatePhone ()) {
			return;
		}
		if (!this.isValidateEmail ()) {
			return;
		}

		if (!this.isValidateCode()) {
			return;
		}

		//判断userid
		if (Register.GetString ("userid", "0") == "0") 
		{
			// Without a user id the submit stops here. The user has to press submit again once
			// checkUserId has stored an id.
			this.checkUserId ();
			return;
		}



		//弹出框
		LoadingJobData lkd = new LoadingJobData(string.Empty);
		lkd.PutExtra ("message", "请稍等...");
		// The POST is sent from the loading job's finished delegate, so the waiting dialog is
		// already up. SceneManager.Instance.Close in the response handler takes it down.
		lkd.finishedDelegate = delegate (List<object> datas, LoadingJobController controller)
		{
			string regclientdate;
			regclientdate = DateTime.Now.Ticks.ToString();
			List<string> urls1 = new List<string>();
			urls1.Add(EkInitManager.Instance.BaseServerUrl);
			urls1.Add("register");
			urls1.Add("setemail");
			Dictionary<string, string> param1 = new Dictionary<string,string>();
			param1.Add("userid", Register.GetString ("userid", "0"));
			// The email is read from the field when the request is built, and read again on
			// success to update the local user.
			param1.Add("email",itemBox.emailInputField.text);
			Dictionary<string, string> header1 = new Dictionary<string, string>();
			header1.Add("Content-Type", "application/json");
			string url1 = Http.CreateURL(urls1, null, null);
			HttpData hd1 = new HttpData(url1);
			hd1.headers = header1;
			hd1.datas = param1;
			hd1.popUp = false;
			hd1.finishedDelegate = delegate (UnityWebRequest www) 
			{
				//关闭等待框
				SceneManager.Instance.Close();
				if (www == null)
				{
					LoadingJobData lkd1 = new LoadingJobData(string.Empty);
					lkd1.dialogType = DialogType.FadeInOrOut;
					lkd1.PutExtra("message", "连接服务器超时！");
					SceneManager.Instance.LoadingJob(lkd1, null, null);
					return;
				}

				if (www.isError)
				{
					LoadingJobData lkd1 = new LoadingJobData(string.Empty);
					lkd1.dialogType = DialogType.FadeInOrOut;
					lkd1.PutExtra("message", "连接服务器失败！");
					SceneManager.Instance.LoadingJob(lkd1, null, null);
				}
				else
				{
					Debug.Log(www.downloadHandler.text);

					IDictionary iDictionary = JsonUtil.FromJson(www.downloadHandler.text);

					bool success = Boolean.Parse(iDictionary["success"].ToString());


					if (success == true)
					{
						//绑定成功
						EkInitManager.Instance.User.Email = itemBox.emailInputField.text;

						// Saves the updated email in the local user table so it persists beyond
						// the in-memory User.
						EkInitManager.Instance.updateData_ek_users(EkInitManager.Instance.User);

						//完成邮箱作业，奖励1527 
						EkInitManager.Instance.processAssignment((int)Assignment.user,EkLessonExtraConstant.formatDate2(),"1527");


						this.issuccess = true;

						LoadingJobData lkd1 = new LoadingJobData(string.Empty);
						lkd1.shieldAlpha = 0.3f;
						lkd1.dialogType = DialogType.YesAndDo;
						lkd1.PutExtra("message", "绑定邮箱完成！");
						List<object> listdata = new List<object>();

						//返回一个bool值 
						EkDialogBox1.ButtonDelegate bd = delegate (bool yes) 
						{
							//手动关闭界面
							resetSet();

							hiddenEmailBox ();

						};

						listdata.Add (bd);

						lkd1.PutExtra ("delegate", listdata);

						SceneManager.Instance.LoadingJob(lkd1, null, null);

					} 
					else 
					{
						LoadingJobData lkd1 = new LoadingJobData(string.Empty);
						lkd1.dialogType = DialogType.FadeInOrOut;
						lkd1.PutExtra("message", "绑定邮箱失败！");
						SceneManager.Instance.LoadingJob(lkd1, null, null);
					}
				}
			};
			HttpManager.Instance.Post(hd1, null);
		};

		SceneManager.Instance.LoadingJob(lkd, null, null);
	}

	/// <summary>
	/// Only the phone is validated before sending. The email and code are not needed to request a
	/// code.
	/// </summary>
	public void SendCode()
	{
		//绑定邮箱界面，发送验证码
		EkSetItemBox itemBox = this.emailBox.GetComponent<EkSetItemBox>();
			
		//验证号码是否合法
		if (!this.isValidatePhone()) 
		{
			return;
		}

		LoadingJobData lkd;

		// Rate limit: after 8 stored codes for this phone, a request goes through only if
		// codeOvertime reports true, which also resets the counters. Otherwise the user sees a
		// message and no request is made.
		if (EkInitManager.Instance.codeCount (itemBox.phoneInputField.text) >= 8) 
		{
			//接口请求8次以后 需要等待超时
			if (EkInitManager.Instance.codeOvertime (string.Empty)) 
			{
				EkInitManager.Instance.resetOvertimeCode ();
			} 
			else 
			{
				lkd = new LoadingJobData (string.Empty);
				lkd.dialogType = DialogType.FadeInOrOut;
				lkd.PutExtra ("message", "请求验证码过于频繁，请稍候再试！");
				ElroLin.SceneManager.Instance.LoadingJob (lkd, null, null);
				return;
			}

		} 

		// Checks the phone again inside the action before building the request.
		Action action = new Action(delegate{
			if (this.isValidatePhone () == true) 
			{
				//短信接口
				List<string> urls1 = new List<string>();
				urls1.Add(EkInitManager.Instance.BaseServerUrl);
				urls1.Add("register");
				urls1.Add("sendMessageCode");
				Dictionary<string, string> param1 = new Dictionary<string,string>();
				param1.Add("phone",itemBox.phoneInputField.text);
				Dictionary<string, string> header1 = new Dictionary<string, string>();
				header1.Add("Content-Type", "application/json");
				string url1 = Http.CreateURL(urls1, null, null);
				HttpData hd1 = new HttpData(url1);
				hd1.headers = header1;
				hd1.datas = param1;
				hd1.popUp = false;
				hd1.finishedDelegate = delegate (UnityWebRequest www) 
				{
				// Null and error responses return silently, leaving the button enabled and no
				// countdown running.
				if (www == null)
					return;

					if (www.isError)
					{
							return;
					}

						IDictionary iDictionary = JsonUtil.FromJson(www.downloadHandler.text);

						bool success = Boolean.Parse(iDictionary["success"].ToString());

						if (success == true) 
						{
							//保存验证码,用于手机
							if (!String.IsNullOrEmpty (iDictionary ["code"].ToString ())) 
							{
								EkInitManager.Instance.inseartData_ek_user_code (itemBox.phoneInputField.text, iDictionary ["code"].ToString ());

								//显示倒计时

								itemBox.codeButton.enabled = false;
								itemBox.codeButtonText.text = "60S";
								// Sets time to 60 before starting Timer. After one second the
								// label reads 59S, and at 0 the button is re-enabled.
								time = 60;

								StartCoroutine(this.Timer());
							}

						} 
						else 
						{
							LoadingJobData lkd1 = new LoadingJobData(string.Empty);
							lkd1.dialogType = DialogType.FadeInOrOut;
							lkd1.PutExtra("message", "获取验证码失败，请重新获取验证码！");
							SceneManager.Instance.LoadingJob(lkd1, null, null);

							return;
						}	

					};

				HttpManager.Instance.Post(hd1, null);

			}
		});
		action();
	}

	bool isValidateEmail()
	{
		EkSetItemBox itemBox = this.emailBox.GetComponent<EkSetItemBox>();
		//邮箱为空"
		itemBox.errorText.text = String.Empty;

		if (String.IsNullOrEmpty(itemBox.emailInputField.text)) {
			itemBox.errorText.text = "邮箱不能为空，请输入您要绑定的邮箱！";
			return false;
		}

		//验证邮箱是否合法
		Regex emailRegex = new Regex (@"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");

		if (!emailRegex.IsMatch (itemBox.emailInputField.text)) 
		{
			itemBox.errorText.text = "邮箱格式不对，请重新输入！";
			return false;
		}

		return true;
	}

	bool isValidatePhone()
	{
		EkSetItemBox itemBox = this.emailBox.GetComponent<EkSetItemBox>();
		//手机号码为空"
		itemBox.errorText.text = String.Empty;

		if (String.IsNullOrEmpty(itemBox.phoneInputField.text)) {
			itemBox.errorText.text = "手机号码不能为空，请输入您的手机号码！";
			return false;
		}

		// CompareTo returns 0 only for equal strings, so the field must equal the stored login
		// phone.
		if (Register.GetString ("phone", "0").CompareTo (itemBox.phoneInputField.text) != 0) 
		{
			itemBox.errorText.text = "手机号码与登录账号不一致！";
			return false;
		}

		//验证手机号码是否合法
		Regex phoneRegex = new Regex (@"^(0|86|17951)?(13[0-9]|15[012356789]|17[678]|18[0-9]|14[57])[0-9]{8}$");

		if (!phoneRegex.IsMatch (itemBox.phoneInputField.text)) 
		{
			itemBox.errorText.text = "手机号格式不对，请重新输入！";
			return false;
		}

		return true;
	}

	/// <summary>
	/// Applies the same pattern as isValidatePhone but skips the empty and stored-phone checks and
	/// sets no error message.
	/// </summary>
	bool isValidatePhone2()
	{
		EkSetItemBox itemBox = this.emailBox.GetComponent<EkSetItemBox>();
		itemBox.errorText.text = String.Empty;

		//验证手机号码是否合法
		Regex phoneRegex = new Regex (@"^(0|86|17951)?(13[0-9]|15[012356789]|17[678]|18[0-9]|14[57])[0-9]{8}$");

		if (!phoneRegex.IsMatch (itemBox.phoneInputField.text)) 
		{
			return false;
		}

		return true;
	}

	bool isValidateCode()
	{
		//验证验证码

		EkSetItemBox itemBox = this.emailBox.GetComponent<EkSetItemBox>();
		//验证码不能为空"
		itemBox.errorText.text = String.Empty;

		if (String.IsNullOrEmpty(itemBox.codeInputField.text)) {
			itemBox.errorText.text = "验证码不能为空，请输入您的验证码！";
			return false;
		}

		// A count of 0 for this phone means no code was ever stored for it.
		if (EkInitManager.Instance.codeCount (itemBox.phoneInputField.text) == 0) 
		{
			//没有请求过验证码
			itemBox.errorText.text = "还没有获取验证码？请点击获取验证码！";
			return false;
		}

		// A wrong code is reported before expiry is checked. codeOvertime only runs for a phone
		// and code pair that exists in the store.
		if (EkInitManager.Instance.containCode (itemBox.phoneInputField.text, itemBox.codeInputField.text)) {
			//判断验证码是否超时
			if(EkInitManager.Instance.codeOvertime( itemBox.codeInputField.text))
			{
				itemBox.errorText.text = "验证码已失效，请重新获取验证码！";
				return false;
			}
		
		} 
		else 
		{
			itemBox.errorText.text = "验证码不正确，请重新输入！";
			return false;
		}
		return true;
	}

	/// <summary>
	/// Waits one second per step before decrementing, so the label shows 59S through 1S and then
	/// the resend text.
	/// </summary>
	public IEnumerator Timer()
	{
		EkSetItemBox itemBox = this.emailBox.GetComponent<EkSetItemBox>();
		//倒计时时间60秒
		while (time > 0)
		{
			yield return new WaitForSeconds(1);

			this.time = this.time -1;

			if (time == 0) 
			{
				//倒计时完,显示重新发送
				itemBox.codeButton.enabled = true;
				itemBox.codeButtonText.text = "重新发送";
			} 
			else 
			{
				itemBox.codeButtonText.text = time.ToString () + "S";
			}
		}
	}

	/// <summary>
	/// Resets the fields before the panel is activated so it never shows stale input.
	/// </summary>
	void Start () {
		Debug.Log("EkSetAboutBox Start");
		//初始化设置界面
		this.resetSet ();

		emailBox.SetActive (true);
	}

	//显示绑定邮箱 box
	public void showEmailBox()
	{
		Debug.Log("showRootCategoryBox");
		//初始化设置界面
		this.resetSet ();
		// With a delay of 0, MoveIn still yields once before it resets and plays the animation.
		StartCoroutine(MoveIn(emailBox, 0.0f));
	}

	//隐藏绑定邮箱 box
	public void hiddenEmailBox()
	{
		StartCoroutine(MoveOut(emailBox));
	}

	#region 动画方法IEnumerator  
	IEnumerator MoveIn(GameObject box,float time)  
	{  
		//休眠time秒
		yield return new WaitForSeconds(time);  
		GEAnim anim = box.GetComponent<GEAnim>();  
		anim.Reset();  
		anim.MoveIn(eGUIMove.SelfAndChildren);  
	}  

	IEnumerator MoveOut(GameObject box)  
	{  
		// Waits one frame before the animation starts.
		yield return null;	//等待一帧

		GEAnim anim = box.GetComponent<GEAnim>();  
		// Replaces any earlier AnimDone handler before MoveOut runs, so completion raises
		// FinishDone only when a listener is set.
		anim.AnimDone = delegate ()
		{
			if (this.FinishDone != null)
			{
				this.FinishDone.Invoke ();
			}
		};
		anim.MoveOut(eGUIMove.SelfAndChildren);  
	} 
	#endregion

	//输入框事件触发
	private void phoneOnValueChanged(string str){
		//手机输入框值变化
	}

	/// <summary>
	/// Clears the error message as soon as the user edits the code.
	/// </summary>
	private void codeOnValueChanged(string str){
		//通知提醒清空
		EkSetItemBox itemBox = this.emailBox.GetComponent<EkSetItemBox>();
		if(!String.IsNullOrEmpty(itemBox.errorText.text)) 
		{
			itemBox.errorText.text=String.Empty;
		}
	}
}
