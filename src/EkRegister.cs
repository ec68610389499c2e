/*
 * Drives a phone-number registration panel, plus the login, forgotten-password and service panels,
 * which it shows and hides with GEAnim move animations. SendCode requests a verification code,
 * stores the code returned by the server locally and runs a 60-second countdown on the shared time
 * field. SubmitRegister checks the typed code against that local store and posts the phone to the
 * server. On success it replaces the cached user tables with the returned data, then hides the
 * panel and calls RegisterDone. checkUserId fetches a user id while none is stored and reschedules
 * itself until one is. The phone number is shared with other screens through
 * EkInitManager.LoginPhone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using ElroLin;

public class EkRegister : MonoBehaviour {
	
	/// <summary>
	/// Callback type for RegisterDone; it takes nothing and runs after the register panel has moved
	/// out.
	/// </summary>
	public delegate void RegisterDelegate();
	
	[SerializeField]
	private InputField phone;
	[SerializeField]
	private InputField code;
	[SerializeField]
	private Text password;
	[SerializeField]
	private Text password2;
	[SerializeField]
	private Button sendCodeBtn;
	[SerializeField]
	private Text sendCodeBtnText;
	[SerializeField]
	private Text logtext;	
	[SerializeField]
	private GameObject jump;
	[SerializeField]
	private GameObject registerBox;	
	[SerializeField]
	private GameObject loginBox;
	[SerializeField]
	private GameObject forgetBox;
	[SerializeField]
	private GameObject serviceBox;	
	public bool isSHowJump = false;
	
	/// <summary>
	/// Seconds left in the resend countdown, where 0 means no countdown is running. SendCode sets
	/// it to 60 and Timer counts it down. resetSet restores the button label only when it is 0, so
	/// a running countdown is not overwritten.
	/// </summary>
	private int time = 0;
	private RegisterDelegate mRegisterDone;
	
	/// <summary>
	/// Write-only shortcut that puts a number into the phone input without validating it.
	/// </summary>
	public string Phone{
		set{
			this.phone.text = value;
		}
	}
	
	/// <summary>
	/// Run once the register panel has moved out after a successful SubmitRegister; when it is
	/// null, nothing runs.
	/// </summary>
	public RegisterDelegate RegisterDone{
		get {
			return mRegisterDone;
		}
		set {
			mRegisterDone = value;
		}
	}
	
	/// <summary>
	/// Listeners are added on every enable; OnDisable clears the two value-changed lists so
	/// re-enabling does not stack those handlers.
	/// </summary>
	void OnEnable() {
		this.phone.onValueChanged.AddListener(phoneOnValueChanged);
		this.code.onValueChanged.AddListener(codeOnValueChanged);
		this.phone.onEndEdit.AddListener(phoneOnEndEdit);
	}
	
	void OnDisable() {
		this.phone.onValueChanged.RemoveAllListeners();
		this.code.onValueChanged.RemoveAllListeners();
	}

	// Use this for initialization
	void Awake () {
		time = 0;
		if(isSHowJump){
	   	}
	}
	
	/// <summary>
	/// Clears the status text and both inputs. It then refills the phone input from
	/// EkInitManager.LoginPhone when phoneOnEndEdit has stored a number, so the phone input stays
	/// empty only when no number is stored.
	/// </summary>
	public void resetSet(){
		this.logtext.text = string.Empty;
		this.phone.text = string.Empty;
		this.code.text = string.Empty;
		// Leaves the button label alone while a countdown is running so the remaining seconds stay
		// visible.
		if(time == 0){
			this.sendCodeBtnText.text = "获取验证码";
		}
		this.phone.keyboardType = TouchScreenKeyboardType.NamePhonePad;
		this.code.keyboardType = TouchScreenKeyboardType.NamePhonePad;		
		
		if(!string.IsNullOrEmpty(EkInitManager.Instance.LoginPhone)){
			this.phone.text = EkInitManager.Instance.LoginPhone;
		}
	}
	
	/// <summary>
	/// Returns "10" followed by the first length characters of a new GUID string, so length 6 gives
	/// an 8-character result. Substring throws if length exceeds the GUID string's 36 characters.
	/// </summary>
	private string createRandomString(int length) {
		string data = System.Guid.NewGuid().ToString().Substring(0,length);
		return "10"+data;
    }
	
	/// <summary>
	/// Asks the server for a user id only while none is stored (userid "0") and only when the
	/// network is reachable. The request carries the current tick count as regclientdate. On
	/// success a nonzero userid and its randomid are saved, and any udata replaces the cached
	/// activity row. If the stored id is still "0" afterwards, the method reschedules itself.
	/// </summary>
	public void checkUserId() {
		Action action = ()=>{
			if(Application.internetReachability != NetworkReachability.NotReachable){
				string regclientdate;
				regclientdate = DateTime.Now.Ticks.ToString();
				//设置 post
				List<string> list = new List<string>();
				list.Add(EkInitManager.Instance.BaseServerUrl);
				list.Add("register");
				list.Add("checkuser");									
				Dictionary<string, string> datas = new Dictionary<string, string>();
				datas.Add("regclientdate",regclientdate);
				Dictionary<string, string> headers = new Dictionary<string, string>();
				headers.Add("Content-Type", "application/json");
				string url = Http.CreateURL(list, null, null);
				HttpData hd = new HttpData(url);
				hd.headers = headers;
				hd.datas = datas;				
				hd.popUp = false;
				// Null and error replies show a fade message and return before the retry check
				// below, so those outcomes end the retry loop.
				hd.finishedDelegate = www =>{
					if(www == null){
						LoadingJobData data = new LoadingJobData(string.Empty);
						data.dialogType = DialogType.FadeInOrOut;
						data.PutExtra("message","连接用户服务器失败！");				
						SceneManager.Instance.LoadingJob(data);
						return;
					}
					if(www.isError){
						LoadingJobData data = new LoadingJobData(string.Empty);
						data.dialogType = DialogType.FadeInOrOut;
						data.PutExtra("message","连接用户服务器超时！");				
						SceneManager.Instance.LoadingJob(data);
						return;
					}							
					
					Debug.Log(www.downloadHandler.text);
					IDictionary ht = JsonUtil.FromJson(www.downloadHandler.text);
					bool success = bool.Parse(ht["success"].ToString());
					if (success){			
						// A userid of 0 from the server means nothing is stored, and the retry
						// below stays armed.
						if(int.Parse(ht["userid"].ToString())!=0){
							Register.SetString("randomid",ht["datavalue"].ToString());
							Register.SetString("userid",ht["userid"].ToString());
						}

						if(ht["udata"]!=null){
							//判断本地是否包含用户基本信息，如果包含判断日期，如果早于当前日期更新，否则创建
							string querysql = "WHERE userid = " + Register.GetString("userid","0");
							EvroRo.ek_user_activity[] results = EkInitManager.Instance.selectData_ek_user_activity(querysql);
							// With no cached row, the server copy is inserted with Systemid set
							// from its Id.
							if (results == null) {	
								
								IDictionary hx = ht["udata"] as IDictionary;
								EvroRo.ek_user_activity ux = JsonUtil.FromJson<EvroRo.ek_user_activity>(hx);										
                        		ux.Systemid = ux.Id;			
                        		EkInitManager.Instance.inseartData_ek_user_activity(ux);	
													
							}else{
								EvroRo.ek_user_activity u = results[0];
								
								IDictionary hx = ht["udata"] as IDictionary;																
								DateTime t1 = new DateTime(long.Parse(u.Clientdate));
								DateTime t2 = new DateTime(long.Parse(hx["clientdate"].ToString()));
								
								
								TimeSpan ts1 = DateTime.Now - t1;								
								TimeSpan ts2 = DateTime.Now - t2;								
								// Keeps whichever copy is newer by whole days of age, since both
								// Clientdate values are tick counts. A local row 10 days old
								// against a server row 2 days old gives 10 >= 2, so the local row
								// is replaced. At 1 day against 3 days the local row is kept, and
								// equal ages also replace it.
								if(ts1.Days >= ts2.Days){									
									EkInitManager.Instance.deleteData_ek_user_activity(u);
									EvroRo.ek_user_activity ux = JsonUtil.FromJson<EvroRo.ek_user_activity>(hx);										
									ux.Systemid = ux.Id;
									EkInitManager.Instance.inseartData_ek_user_activity(ux);	
								}									
							}						
							
							// Runs only when udata was present, after the activity sync.
							EkInitManager.Instance.initCloudDB();
						}	
						
					}			
					
					// Invoke looks the method up by name, so renaming checkUserId silently breaks
					// this 3-second retry.
					if(Register.GetString("userid","0")=="0") {							
						Invoke("checkUserId", 3f);
					}	
					
				};
				HttpManager.Instance.Post(hd);
			}
			
		};
		// Once a userid is stored, nothing at all happens.
		if(Register.GetString("userid","0")=="0") {
			action();
		}
	}
	
	/// <summary>
	/// Validates the phone and the code, then posts the phone and the stored userid to
	/// register/builduser from inside a waiting dialog. A successful reply overwrites the stored
	/// ids and syncs each cached table the reply includes. It then saves the phone, code, name and
	/// job, resets user state and hides the panel, calling RegisterDone.
	/// </summary>
	public void SubmitRegister() {
			
		if(!isValidatePhone())
			return;
		if(!isValidateCode())
			return;
		
		
		// checkUserId answers through its own callback. The builduser request reads the stored
		// userid only when the dialog's finished callback runs, so it sends whatever is stored
		// then, possibly "0".
		if(Register.GetString("userid","0")=="0") {
			checkUserId();
		}
		
		Action action = ()=>{	
			//注册或者登录			
			LoadingJobData data = new LoadingJobData(string.Empty);
			data.PutExtra("message","请稍等...");
			// The request is built and sent only from the waiting dialog's finished callback; its
			// two arguments are ignored.
			data.finishedDelegate = (a,b)=>{	
				string regclientdate;
				regclientdate = DateTime.Now.Ticks.ToString();				
				
				//设置 post
				List<string> list = new List<string>();
				list.Add(EkInitManager.Instance.BaseServerUrl);
				list.Add("register");
				list.Add("builduser");									
				Dictionary<string, string> datas = new Dictionary<string, string>();
				datas.Add("userid",Register.GetString("userid","0"));				
				datas.Add("phone",phone.text);
				datas.Add("regclientdate",regclientdate);
				Dictionary<string, string> headers = new Dictionary<string, string>();
				headers.Add("Content-Type", "application/json");
				string url = Http.CreateURL(list, null, null);
				HttpData hd = new HttpData(url);
				hd.headers = headers;
				hd.datas = datas;				
				hd.popUp = false;
				hd.finishedDelegate = www =>{
					// Close is called first on every reply, before any message dialog is opened.
					SceneManager.Instance.Close();
					if(www == null){
						LoadingJobData errData = new LoadingJobData(string.Empty);
						errData.dialogType = DialogType.FadeInOrOut;
						errData.PutExtra("message","连接服务器超时！");				
						SceneManager.Instance.LoadingJob(errData);
						return;
					}
					if(www.isError){
						LoadingJobData errData = new LoadingJobData(string.Empty);
						errData.dialogType = DialogType.FadeInOrOut;
						errData.PutExtra("message","连接服务器失败！");				
						SceneManager.Instance.LoadingJob(errData);
						return;
					}	
					
					
					Debug.Log(www.downloadHandler.text);
					IDictionary ht = JsonUtil.FromJson(www.downloadHandler.text);
					bool success = bool.Parse(ht["success"].ToString());
					if (success){						
						
						
						
						
						// The stored ids are replaced only when the reply's userid is non-empty.
						if(!string.IsNullOrEmpty(ht["userid"].ToString())){
							Register.SetString("userid",ht["userid"].ToString());
							Register.SetString("randomid",ht["randomid"].ToString());
						}
						
						
						// Applies the same day-age rule as checkUserId, but reads the activity
						// from data instead of udata.
						if(ht["data"]!=null){
							//判断本地是否包含用户基本信息，如果包含判断日期，如果早于当前日期更新，否则创建
							string querysql = "WHERE userid = " + Register.GetString("userid","0");
							EvroRo.ek_user_activity[] results = EkInitManager.Instance.selectData_ek_user_activity(querysql);
							if (results == null) {	
								
								IDictionary hx = ht["data"] as IDictionary;
								EvroRo.ek_user_activity ux = JsonUtil.FromJson<EvroRo.ek_user_activity>(hx);										
                        		ux.Systemid = ux.Id;			
                        		EkInitManager.Instance.inseartData_ek_user_activity(ux);	
							}else{
								EvroRo.ek_user_activity u = results[0];
								
								IDictionary hx = ht["data"] as IDictionary;																
								DateTime t1 = new DateTime(long.Parse(u.Clientdate));
								DateTime t2 = new DateTime(long.Parse(hx["clientdate"].ToString()));
								
								
								TimeSpan ts1 = DateTime.Now - t1;								
								TimeSpan ts2 = DateTime.Now - t2;								
								if(ts1.Days >= ts2.Days){									
									EkInitManager.Instance.deleteData_ek_user_activity(u);
									EvroRo.ek_user_activity ux = JsonUtil.FromJson<EvroRo.ek_user_activity>(hx);										
									ux.Systemid = ux.Id;
									EkInitManager.Instance.inseartData_ek_user_activity(ux);	
								}									
							}						
						}						
						
						// Matches on the stored randomid; only the first matching ek_users row is
						// deleted before the server copy is inserted.
						if(ht["udata"]!=null){
							string querysql = "WHERE randomid = " + Register.GetString("randomid","0");
							EvroRo.ek_users[] results = EkInitManager.Instance.selectData_ek_users(querysql);
							EvroRo.ek_users ud;
							if (results != null) {				
								ud = results[0];
								EkInitManager.Instance.deleteData_ek_users(ud);
							}	
							
							IDictionary hx = ht["udata"] as IDictionary;
							EvroRo.ek_users ux = JsonUtil.FromJson<EvroRo.ek_users>(hx);
							
                        	EkInitManager.Instance.inseartData_ek_users(ux);
							
						}
						
						
						// Purchases, lessons and lesson skills are replaced wholesale. Every local
						// row for the user is deleted, then each server item is inserted with
						// Systemid copied from Id. An empty server list therefore leaves the user
						// with no rows.
						if(ht["purchasedata"]!=null){
							string querysql = "WHERE userid = " + Register.GetString("userid","0");
							EvroRo.ek_user_purchase[] results = EkInitManager.Instance.selectData_ek_user_purchase(querysql);
							EvroRo.ek_user_purchase ud;
							if (results != null) {	
								for(int i=0;i<results.Length;i++){			
									ud = results[i];
									EkInitManager.Instance.deleteData_ek_user_purchase(ud);
								}
							}	
														
							IList lx = ht["purchasedata"] as IList;
							for(int i=0;i<lx.Count;i++){		
								IDictionary hx = lx[i] as IDictionary;
								EvroRo.ek_user_purchase u = JsonUtil.FromJson<EvroRo.ek_user_purchase>(hx);
								u.Systemid = u.Id;
        						EkInitManager.Instance.inseartData_ek_user_purchase(u);
							}							
						}
							
						
						if(ht["lessondata"]!=null){
							string querysql = "WHERE userid = " + Register.GetString("userid","0");
							EvroRo.ek_user_lesson[] results = EkInitManager.Instance.selectData_ek_user_lesson(querysql);
							EvroRo.ek_user_lesson ud;
							if (results != null) {	
								for(int i=0;i<results.Length;i++){			
									ud = results[i];
									EkInitManager.Instance.deleteData_ek_user_lesson(ud);
								}
							}	
														
							IList lx = ht["lessondata"] as IList;
							for(int i=0;i<lx.Count;i++){		
								IDictionary hx = lx[i] as IDictionary;
								EvroRo.ek_user_lesson u = JsonUtil.FromJson<EvroRo.ek_user_lesson>(hx);
								u.Systemid = u.Id;
        						EkInitManager.Instance.inseartData_ek_user_lesson(u);
							}							
						}
						
						
						if(ht["lessonskilldata"]!=null){
							string querysql = "WHERE userid = " + Register.GetString("userid","0");
							EvroRo.ek_user_lesson_skill[] results = EkInitManager.Instance.selectData_ek_user_lesson_skill(querysql);
							EvroRo.ek_user_lesson_skill ud;
							if (results != null) {	
								for(int i=0;i<results.Length;i++){			
									ud = results[i];
									EkInitManager.Instance.deleteData_ek_user_lesson_skill(ud);
								}
							}	
														
							IList lx = ht["lessonskilldata"] as IList;
							for(int i=0;i<lx.Count;i++){		
								IDictionary hx = lx[i] as IDictionary;
								EvroRo.ek_user_lesson_skill u = JsonUtil.FromJson<EvroRo.ek_user_lesson_skill>(hx);
								u.Systemid = u.Id;
        						EkInitManager.Instance.inseartData_ek_user_lesson_skill(u);
							}							
						}
						
						
						// Products are replaced the same way but inserted without setting
						// Systemid.
						if(ht["productdata"]!=null){
							string querysql = "WHERE userid = " + Register.GetString("userid","0");
							EvroRo.ek_user_product[] results = EkInitManager.Instance.selectData_ek_user_product(querysql);
							EvroRo.ek_user_product ud;
							if (results != null) {	
								for(int i=0;i<results.Length;i++){			
									ud = results[i];
									EkInitManager.Instance.deleteData_ek_user_product(ud);
								}
							}	
							
							
							IList lx = ht["productdata"] as IList;
							for(int i=0;i<lx.Count;i++){		
								IDictionary hx = lx[i] as IDictionary;
								EvroRo.ek_user_product u = JsonUtil.FromJson<EvroRo.ek_user_product>(hx);
        						EkInitManager.Instance.inseartData_ek_user_product(u);
							}	
							
							
						}
						
						
						if(ht["assignmentdata"]!=null){
							// Only local assignments with missiontype 2 are deleted, so other
							// mission types survive while every server item is added. Systemid is
							// not set here either.
							string querysql = "WHERE userid = " + Register.GetString("userid","0") + " And missiontype = 2";
							EvroRo.ek_user_assignment[] results = EkInitManager.Instance.selectData_ek_user_assignment(querysql);
							EvroRo.ek_user_assignment ud;
							if (results != null) {	
								for(int i=0;i<results.Length;i++){			
									ud = results[i];
									EkInitManager.Instance.deleteData_ek_user_assignment(ud);
								}
							}	
							
							IList lx = ht["assignmentdata"] as IList;
							for(int i=0;i<lx.Count;i++){		
								IDictionary hx = lx[i] as IDictionary;
								EvroRo.ek_user_assignment u = JsonUtil.FromJson<EvroRo.ek_user_assignment>(hx);
        						EkInitManager.Instance.inseartData_ek_user_assignment(u);
							}	
							
						}					
												
						
						// The code saved here is the one isValidateCode just accepted.
						Register.SetString("phone",phone.text);
						Register.SetString("usercode",code.text);
						if(ht["name"] != null)
						{
							Register.SetString("username",ht["name"].ToString());
						}
						if(ht["job"] != null)
						{
							Register.SetString("userjob",ht["job"].ToString());
						}
						EkInitManager.Instance.updateData_ek_user_code(code.text,Register.GetString("userid","0"),1);						
						EkInitManager.Instance.resetUser();
						EkInitManager.Instance.resetCloudDB();					
						EkInitManager.Instance.isLoginOrRegister = true;
						
						EkInitManager.Instance.processAssignment((int)Assignment.user,EkLessonExtraConstant.formatDate2(),"1501");
						
						// resetSet runs before the hide, so LoginPhone refills the phone input
						// right after it is cleared.
						resetSet();
						// Passing mRegisterDone selects the overload whose MoveOut runs it 0.3 s
						// after the move-out starts.
						hiddenRegisterBox(mRegisterDone);
					}else{
						LoadingJobData errData = new LoadingJobData(string.Empty);
						errData.dialogType = DialogType.FadeInOrOut;
						errData.PutExtra("message","注册或登录失败！");				
						SceneManager.Instance.LoadingJob(errData);
						return;
					}
				};
					
				HttpManager.Instance.Post(hd);						
			};
			SceneManager.Instance.LoadingJob(data);	
		};
		action();
	}	
    
	/// <summary>
	/// Requests a verification code for the typed phone. If five or more codes are already recorded
	/// for that phone, the request goes ahead only when codeOvertime reports expiry, which resets
	/// those records; otherwise a too-frequent message is shown. On success the code from the reply
	/// is stored locally, where isValidateCode later checks it, and the button is disabled for a
	/// 60-second countdown.
	/// </summary>
	public void SendCode() {
		if(!isValidatePhone())
			return;		
		
		if(EkInitManager.Instance.codeCount(phone.text)>=5){
			if(EkInitManager.Instance.codeOvertime(string.Empty)){
				EkInitManager.Instance.resetOvertimeCode();
			}else{
				LoadingJobData data = new LoadingJobData(string.Empty);
				data.dialogType = DialogType.FadeInOrOut;
				data.PutExtra("message","请求验证码过于频繁，请稍候再试！");				
				SceneManager.Instance.LoadingJob(data);
				return;
			}
		}
		
		Action action = ()=>{
			if(!isValidatePhone())
				return;
			//设置 post
			List<string> list = new List<string>();
			list.Add(EkInitManager.Instance.BaseServerUrl);
			list.Add("register");
			list.Add("sendMessageCode");									
			Dictionary<string, string> datas = new Dictionary<string, string>();
			datas.Add("phone",phone.text);
			Dictionary<string, string> headers = new Dictionary<string, string>();
			headers.Add("Content-Type", "application/json");
			string url = Http.CreateURL(list, null, null);
			HttpData hd = new HttpData(url);
			hd.headers = headers;
			hd.datas = datas;				
	        hd.popUp = false;
			hd.finishedDelegate = www =>{
					// Network failures return silently with no message and no countdown, so the
					// button stays usable.
					if(www == null)
						return;
					if(www.isError)
                    {
                        return;
                    }
	                Debug.Log(www.downloadHandler.text);
					IDictionary ht = JsonUtil.FromJson(www.downloadHandler.text);
					bool success = bool.Parse(ht["success"].ToString());
					if (success){
						// A success reply with an empty code stores nothing and starts no
						// countdown.
						if(!string.IsNullOrEmpty(ht["code"].ToString())){														
							EkInitManager.Instance.inseartData_ek_user_code(phone.text,ht["code"].ToString());
							this.sendCodeBtn.enabled=false;
							this.sendCodeBtnText.text = "60S";
							time = 60;
							// The button stays disabled until Timer brings time down to 0.
							StartCoroutine(Timer());
						}
					}else{
						LoadingJobData errData = new LoadingJobData(string.Empty);
						errData.dialogType = DialogType.FadeInOrOut;
						errData.PutExtra("message","获取验证码失败，请重新获取验证码！");				
						SceneManager.Instance.LoadingJob(errData);
						return;
					}
			};
			HttpManager.Instance.Post(hd);	
																	
		};
		action();
	}

	/// <summary>
	/// Clears logtext first, so passing also wipes an earlier error; on failure the reason is left
	/// in logtext.
	/// </summary>
	private bool isValidatePhone(){
		this.logtext.text = string.Empty;
		if(string.IsNullOrEmpty(phone.text)){
			this.logtext.text = "手机号码不能为空，请输入您的手机号码！";
			return false;
		}
		
		//验证手机号格式
		Regex regex = new Regex(@"^(0|86|17951)?(13[0-9]|15[012356789]|17[678]|18[0-9]|14[57])[0-9]{8}$");  
        // The pattern allows an optional 0, 86 or 17951 prefix. It then needs a 13x, 15x (except
        // 154), 17[678], 18x, 145 or 147 block followed by eight digits, so an unprefixed number
        // must have exactly 11 digits. For example, 138 plus eight digits passes, the same with 86
        // in front passes, and 154 plus eight digits fails.
        if(!regex.IsMatch(phone.text)){
            this.logtext.text = "手机号格式不对，请重新输入！";
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Uses the same pattern as isValidatePhone but skips the empty check and sets no error
	/// message; it only clears logtext.
	/// </summary>
	private bool isValidatePhone2(){
		this.logtext.text = string.Empty;
		
		//验证手机号格式
		Regex regex = new Regex(@"^(0|86|17951)?(13[0-9]|15[012356789]|17[678]|18[0-9]|14[57])[0-9]{8}$");  
        if(!regex.IsMatch(phone.text)){
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Checks in order that the input is non-empty, that at least one code is stored for the phone,
	/// that the typed code is among them and that it has not expired. Each failure leaves its own
	/// message in logtext.
	/// </summary>
	private bool isValidateCode(){
		this.logtext.text = string.Empty;
		if(string.IsNullOrEmpty(code.text)){
			this.logtext.text = "验证码不能为空，请输入您的验证码！";
			return false;
		}
		if(EkInitManager.Instance.codeCount(phone.text)==0){
			this.logtext.text = "还没有获取验证码？请点击获取验证码！";
			return false;				
		}else{
			if(EkInitManager.Instance.containCode(phone.text,code.text)){
				if(EkInitManager.Instance.codeOvertime(code.text)){
					this.logtext.text = "验证码已失效，请重新获取验证码！";
					return false;
				}
			}else{
				this.logtext.text = "验证码不正确，请重新输入！";
				return false;
			}
		}
		
		
		return true;
	}
	
	/// <summary>
	/// Counts time down once per second. At 0 it re-enables the button with a resend label;
	/// otherwise it shows the remaining seconds, e.g. 59S after the first tick. Like any coroutine,
	/// it stops if this object is deactivated.
	/// </summary>
	public IEnumerator Timer(){
        while(time>0){
                yield return new WaitForSeconds(1);
                time--;
				if(time == 0){
					this.sendCodeBtn.enabled=true;
					this.sendCodeBtnText.text = "重新发送";
				}else{
                	this.sendCodeBtnText.text = time.ToString()+"S";
				}
        }
    }
	
	/// <summary>
	/// Activates all four panels up front; after that they are shown and hidden through GEAnim
	/// move-in and move-out, not SetActive.
	/// </summary>
	void Start(){
		Debug.Log("EKRegister Start");
		registerBox.SetActive(true);
		loginBox.SetActive(true);
		forgetBox.SetActive(true);
		serviceBox.SetActive(true);
	}
	//隐藏
	public void hiddenRegisterBox(){
		// A call with no argument binds to this overload rather than the optional-parameter one,
		// so no RegisterDelegate runs.
		StartCoroutine(MoveOut(registerBox));
	}
	/// <summary>
	/// In this variant the coroutine calls SceneManager.Close 0.1 s after the move-out begins.
	/// </summary>
	public void hiddenRegisterBox2(){
		StartCoroutine(MoveOut2(registerBox));
	}
	public void hiddenRegisterBox(RegisterDelegate done = null){
		StartCoroutine(MoveOut(registerBox,done));
	}	
	public void hiddenLoginBox(){
		StartCoroutine(MoveOut(loginBox));
	}
	public void hiddenForgetBox(){
		StartCoroutine(MoveOut(forgetBox));
	}
	/// <summary>
	/// The service panel uses a MoveOut variant with no trailing wait.
	/// </summary>
	public void hiddenServiceBox(){
		StartCoroutine(MoveOutService(serviceBox));
	}
	//显示
	public void showRegisterBox(){
		Debug.Log("showRegisterBox");
		// resetSet runs before the move-in so the panel appears with cleared fields.
		resetSet();
		StartCoroutine(MoveIn(registerBox,0f));
	}
	public void showLoginBox(){
		Debug.Log("showLoginBox");
		StartCoroutine(MoveIn(loginBox,0f));
	}
	public void showForgetBox(){
		Debug.Log("showLoginBox");
		StartCoroutine(MoveIn(forgetBox,0f));		
	}
	public void showServiceBox(){
		Debug.Log("showLoginBox");
		// The service panel waits 0.5 s before moving in, while the others start at once.
		StartCoroutine(MoveIn(serviceBox,0.5f));
	}
	private IEnumerator MoveOutService(GameObject box) {
		// Each coroutine waits one frame before using the box's GEAnim component, which the box is
		// expected to carry.
		yield return null;
		GEAnim anim = box.GetComponent<GEAnim>();
		anim.MoveOut(eGUIMove.SelfAndChildren);
	}
	private IEnumerator MoveOut(GameObject box) {
		yield return null;
		GEAnim anim = box.GetComponent<GEAnim>();
		anim.MoveOut(eGUIMove.SelfAndChildren);
		yield return new WaitForSeconds(0.1f);
	}
	
	private IEnumerator MoveOut2(GameObject box) {
		yield return null;
		GEAnim anim = box.GetComponent<GEAnim>();
		anim.MoveOut(eGUIMove.SelfAndChildren);
		yield return new WaitForSeconds(0.1f);
		SceneManager.Instance.Close();
	}
	
	
	/// <summary>
	/// Reached from hiddenRegisterBox(done). It waits 0.3 s after starting the move-out, then runs
	/// done if it is not null.
	/// </summary>
	private IEnumerator MoveOut(GameObject box,RegisterDelegate done = null) {
		yield return null;
		GEAnim anim = box.GetComponent<GEAnim>();
		anim.MoveOut(eGUIMove.SelfAndChildren);
		yield return new WaitForSeconds(0.3f);
		if(done != null){
			done();
		}
	}
	
	/// <summary>
	/// The time parameter hides the countdown field of the same name; here it is the delay in
	/// seconds before moving in.
	/// </summary>
	private IEnumerator MoveIn(GameObject box,float time) {
		yield return new WaitForSeconds(time);
		GEAnim anim = box.GetComponent<GEAnim>();		
		anim.Reset();			
		anim.MoveIn(eGUIMove.SelfAndChildren);
	}
	
	/// <summary>
	/// Stores the edited number in EkInitManager.LoginPhone, which resetSet reads back to prefill
	/// the input.
	/// </summary>
	private void phoneOnEndEdit(string str){
		EkInitManager.Instance.LoginPhone = phone.text;
	}

	private void phoneOnValueChanged(string str){
	}
	
	/// <summary>
	/// Typing in the code field clears any error that is shown.
	/// </summary>
	private void codeOnValueChanged(string str){
		if(!string.IsNullOrEmpty(this.logtext.text)){
			this.logtext.text = string.Empty;
		}
	}
	
	void Update() {
	}
}
