/*
 * Runs a subscription store panel. A scrollbar picks one of three tiers (currentindex 0, 1 or 2).
 * changeText fills the title, icon, feature rows and prices for that tier, and each price box in
 * content2 opens a purchase dialog. Awake loads store rows for types 41–44, 51–54 and 61–64 once
 * into mSubscribeDictionary, and getStoreType picks a row from the tier and the box number. A
 * confirmed payment leads to processStoreAndSubscribe, which records a billing row locally, posts
 * billing and purchase JSON to the server and, on success, saves the purchase, recomputes
 * storediscount and shows a follow-up dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ElroLin;
using CydeLin;
using EvroRo;
using UnityEngine.Networking;

public class EkHomeStore : MonoBehaviour {
	
	public Text titleText;
	
	public Image icoImage;
	
	public GameObject content1;
	
	public GameObject content2;
	
	public GameObject discount;
	
	public Text discountText;
	
	public Image bg2;
	
	public Scrollbar bar;

	 /// <summary>
	 /// Tier on screen: 0 when the scrollbar is exactly at 0, 2 when it is exactly at 1, and 1
	 /// anywhere between. It starts at 1 to match the bar value of 0.5 set in Awake.
	 /// </summary>
	 int currentindex = 1;
	 
	 /// <summary>
	 /// Discount used by the banner and by boxButtonClick; null means full price. Discount holds a
	 /// count of tenths, so "3" shows a "30%" banner and multiplies the price by 0.7.
	 /// </summary>
	 ek_system_store_discount storediscount = null;
	 
	 /// <summary>
	 /// Children of content1 (feature rows) in hierarchy order; the list position chooses each
	 /// row's text in getContent1.
	 /// </summary>
	 List<GameObject> contentList = new List<GameObject>();
	 
	 /// <summary>
	 /// Children of content2 (price boxes) in hierarchy order; changeText treats positions 0, 1 and
	 /// 2 differently.
	 /// </summary>
	 List<GameObject> contentList2 = new List<GameObject>();
	 
	 /// <summary>
	 /// Store rows keyed by their type as text, such as "41", and read through getStoreType.
	 /// </summary>
	 Dictionary<string, ek_system_store> mSubscribeDictionary = new Dictionary<string, ek_system_store>();

	void OnEnable()
	{
		// The listener is added on enable and removed on disable, so disabling and re-enabling
		// does not stack handlers.
		bar.onValueChanged.AddListener((a) => {
			
			OnValueChanged();
		});
	}

	void OnDisable()
	{
		bar.onValueChanged.RemoveAllListeners();
	}
	void Awake() {
		// Runs before the tiers are filled, so the banner is already set when the first changeText
		// runs.
		resetDiscount();
		string swhere = "where type in (41,42,43,44,51,52,53,54,61,62,63,64)";
		ek_system_store[] eks = EkInitManager.Instance.selectData_ek_system_store(swhere);
		if(eks!=null){
			foreach (ek_system_store es in eks){
				// Dictionary.Add throws if two rows share a type, so the store table must hold one
				// row per type.
				mSubscribeDictionary.Add(es.Type.ToString(),es);
			}
		}

		contentList.Clear();
		for (int i = 0, imax = content1.transform.childCount; i < imax; ++i)
		{
			var tran = content1.transform.GetChild(i);
			contentList.Add(tran.gameObject);
		}

		contentList2.Clear();
		for (int i = 0, imax = content2.transform.childCount; i < imax; ++i)
		{
			var tran = content2.transform.GetChild(i);
			var _obj = tran.gameObject;
			contentList2.Add(_obj);
			
			// Every price box needs a Button. _obj is declared inside the loop, so each closure
			// passes its own box.
			Button btn = tran.GetComponent<Button>();
			btn.onClick.AddListener(delegate{
				boxButtonClick(_obj);
			} );
		}

		// Awake runs before OnEnable adds the scrollbar listener, so this assignment fires no
		// OnValueChanged and changeText is called directly instead.
		bar.value = 0.5f;
		bg2.fillAmount = 0.5f;
		changeText(currentindex);
	}

	void Start () {
		
	}
	
	/// <summary>
	/// Picks the discount to show. An in-date row from the discount table is used first. If there
	/// is none and the user has no purchase of the store types, a fixed "3" discount is made.
	/// </summary>
	public void resetDiscount()
	{
		storediscount = null;
		string swhere = "where type = 1 And visible = 0";
		ek_system_store_discount[] systemdiscounts = EkInitManager.Instance.selectData_ek_system_store_discount(swhere);
		Boolean yesphoto = false;
		discount.SetActive(false);
		if(systemdiscounts != null){
			Debug.Log("EkHomeStore Awake1");
			// Only the first returned row is checked, even when the query returns several.
			ek_system_store_discount aStoreDiscount = systemdiscounts[0];
			string sbegindate = aStoreDiscount.Begindate.Replace("-",string.Empty);
			string senddate = aStoreDiscount.Enddate.Replace("-",string.Empty);
			string scurrent = EkLessonExtraConstant.formatDate2();
			// Dashes are removed so the dates compare as plain integers; int.Parse throws if what
			// remains is not numeric.
			int ibegindate = int.Parse(sbegindate);
			int ienddate = int.Parse(senddate);
			int icurrent = int.Parse(scurrent);
			// Both ends are inclusive, so the discount is active on its first and last day.
			if(icurrent >= ibegindate && icurrent<=ienddate){
				Debug.Log("discount ok");
				storediscount = aStoreDiscount;
				discount.SetActive(true);
				discountText.text = (int.Parse(storediscount.Discount)*10)+"%";
				yesphoto = true;
			}
		}
		if(!yesphoto){
			int userid;
			// A missing or non-numeric userid leaves userid at 0.
			int.TryParse(Register.GetString("userid","0"), out userid);
			swhere = "where userid = "+userid+" And type in (41,42,43,44,51,52,53,54,61,62,63,64)";
			ek_user_purchase[] systempurchases = EkInitManager.Instance.selectData_ek_user_purchase(swhere);
			Debug.Log("EkHomeStore Awake2");
			// The fallback runs only when the purchase query returns null. storediscount.Type
			// stays 3 and the banner reads "30%".
			if(systempurchases == null){
				storediscount = new ek_system_store_discount();
				storediscount.Type = 3;
				storediscount.Discount = "3";
				discount.SetActive(true);
				discountText.text = (int.Parse(storediscount.Discount)*10)+"%";
			}
		}
	}

	public void showStoreBox() {
		// Replays the move-in for the current tier; the text refresh follows the first row's
		// animation.
		StartCoroutine(showContent(currentindex));
	}
	
	public void hiddenStoreBox() {
		StartCoroutine(hiddenContent(currentindex));
	}

	IEnumerator hiddenContent(int index) {
		yield return new WaitForSeconds(0);
		for (int i = 0; i < contentList.Count; ++i)
		{
			GameObject box = contentList[i];
			GEAnim anim = box.GetComponent<GEAnim>();
		}

		for (int i = 0; i < contentList2.Count; ++i)
		{
			GameObject box = contentList2[i];
			GEAnim anim = box.GetComponent<GEAnim>();
		}
	}

	IEnumerator showContent(int index) {
		// The half-second delay comes before any animation starts.
		yield return new WaitForSeconds(0.5f);
		for (int i = 0; i < contentList.Count; ++i)
		{
			GameObject box = contentList[i];
			GEAnim anim = box.GetComponent<GEAnim>();
			// Only the first feature row gets AnimDone, so the texts change once, after its
			// move-in ends. If contentList is empty, changeText is never reached.
			if(i == 0){
				anim.AnimDone = () =>
				{
					changeText(index);
				};
			}
			anim.MoveIn(eGUIMove.SelfAndChildren);
		}

		for (int i = 0; i < contentList2.Count; ++i)
		{
			GameObject box = contentList2[i];
			GEAnim anim = box.GetComponent<GEAnim>();
			anim.MoveIn(eGUIMove.SelfAndChildren);
		}
	}

	void OnValueChanged()
	{
		bg2.fillAmount = bar.value;
		// The checks use exact equality, so a value like 0.01 still counts as tier 1.
		if (bar.value == 0f)
		{
			currentindex = 0;
		}
		else if (bar.value == 1f)
		{
			currentindex = 2;
		}
		else
		{
			currentindex = 1;
		}
		// Every value change starts a new coroutine, so a drag queues several overlapping
		// refreshes, each half a second after its change.
		StartCoroutine(showContent(currentindex));
	}

	
	public void boxButtonClick(GameObject sender){
		// The box name must hold the box number after an underscore, for example "Box_2" gives
		// type 2. A name without '_' throws IndexOutOfRangeException.
		string[] strs = sender.name.Split('_');
		int type = int.Parse(strs[1]);
		string typecontent = getTypeContent(type);
		// The tier comes from currentindex when the click happens, not from the tier the box
		// showed earlier.
		ek_system_store store = getStoreType(type);
		
		string result = "订阅<color=#FF6666>"+getTitleString()+typecontent+"</color>学习计划需要支付￥"+store.Price2+"元！";
		// With no discount, the amount sent to payment is store.Content1, while the message shows
		// Price2.
		string okmoney = store.Content1;
		if(storediscount != null){
			int price = int.Parse(store.Price2);
			// Worked case: Price2 "100" and Discount "3" give 1 − 3/10 = 0.7, so the payment is
			// 70. Price2 must be integer text or int.Parse throws.
			float discount = 1.0f-(((float)int.Parse(storediscount.Discount))/10);
			float payresult = price * discount;
			okmoney = payresult.ToString();
			result = "订阅<color=#FF6666>"+getTitleString()+typecontent+"</color>学习计划需要支付￥"+okmoney+"元！("+storediscount.Discount+"折优惠)！";
		}
		
		LoadingJobData ldata = new LoadingJobData(string.Empty);
		ldata.shieldAlpha = 0.3f;
		ldata.dialogType = DialogType.YesOrNo;
		ldata.PutExtra("title", "购买提示");
		ldata.PutExtra("message", result);
		ldata.PutExtra("button1message", "<b>去支付</b>");
		ldata.PutExtra("button0message", "取消");
		
		List<object> button0delegates = new List<object>();
		// Registered as the dialog's single button delegate. It starts payment, and its callback
		// opens a waiting job whose finish runs processStoreAndSubscribe.
		EkDialogBox1.ButtonDelegate delegate0 = (aa) =>{
			// titleText.text is whatever changeText last set, so it follows the displayed tier.
			String spayinfo = "订阅"+titleText.text + typecontent + "学习计划";
			EkStoreManager.Instance.AlipayProduct(spayinfo,okmoney,delegate(string messageStr) {
				LoadingJobData lldata = new LoadingJobData(String.Empty);
				lldata.PutExtra("message", "请稍等...");
				lldata.finishedDelegate = delegate(List<object> data2, LoadingJobController job1) {
					processStoreAndSubscribe(store,type,spayinfo,okmoney);
				};
				SceneManager.Instance.LoadingJob(lldata);
			});
		};
		button0delegates.Add(delegate0);
		ldata.PutExtra("delegate", button0delegates);
		
		SceneManager.Instance.LoadingJob(ldata);
	}

	public void processStoreAndSubscribe(ek_system_store astore,int atype,string payinfo,string amoney){
		// Client and begin dates are DateTime.Now.Ticks as decimal strings, taken in two separate
		// calls.
		string sclientdate = DateTime.Now.Ticks.ToString();
		string sbegindate = DateTime.Now.Ticks.ToString();
		string senddate = string.Empty;
		
		List<string> urls = new List<string>();
		urls.Add(EkInitManager.Instance.BaseServerUrl);
		urls.Add("store");
		urls.Add("paystore");
		
		Dictionary<string, string> datas = new Dictionary<string, string>();
		datas.Add("userid", Register.GetString("userid", "0"));
		// The end date depends on the type: 41/51/61 add 32 days, 42/52/62 add 93 and 43/53/63 add
		// 366. Types 44, 54 and 64 keep an empty end date.
		if(astore.Type == 41 || astore.Type == 51 || astore.Type == 61 ){
			senddate = DateTime.Now.AddDays(32).Ticks.ToString();
		}
		if(astore.Type == 42 || astore.Type == 52 || astore.Type == 62 ){
			senddate = DateTime.Now.AddDays(93).Ticks.ToString();
		}
		if(astore.Type == 43 || astore.Type == 53 || astore.Type == 63 ){
			senddate = DateTime.Now.AddDays(366).Ticks.ToString();
		}
		
		ek_user_purchase newinfo = new ek_user_purchase();
		newinfo.Userid = int.Parse(Register.GetString("userid", "0"));
		newinfo.Storeid = astore.Storeid;
		newinfo.Storetitle = astore.Title;
		newinfo.Type = astore.Type;
		newinfo.Content1 = astore.Content1;
		newinfo.Content2 = astore.Content2;
		newinfo.Clientdate = sclientdate;
		newinfo.Begindate = sbegindate;
		newinfo.Enddate = senddate;
		// Locktype is set only for types 61–63; other types keep the class default.
		if(astore.Type == 61 || astore.Type == 62 || astore.Type == 63){
			newinfo.Locktype = 1;
		}
		List<ek_user_purchase> aData = new List<ek_user_purchase>();
        aData.Add(newinfo);
        string pur = JsonUtil.ToJson(aData);

		// The bill is inserted locally with Push = 1 before the request. Only a successful
		// response resets Push to 0, so failed posts leave it at 1.
		ek_user_billing_list userbill = new ek_user_billing_list();
		userbill.Userid = int.Parse(Register.GetString("userid", "0"));
		userbill.Type = astore.Type;
		userbill.Usetype = 0;
		userbill.Title = payinfo;
		userbill.Info = astore.Title+"|"+amoney;
		userbill.Content1 = 0;
		userbill.Content2 = astore.Content1+"|"+astore.Content2;
		userbill.Clientdate = sclientdate;
		userbill.Push = 1;
		EkInitManager.Instance.inseartData_ek_user_billing_list(userbill);
		List<ek_user_billing_list> aBill = new List<ek_user_billing_list>();
		aBill.Add(userbill);
		string pbill = JsonUtil.ToJson(aBill);
		
		datas.Add("billing", pbill);
		datas.Add("purchase", pur);
		
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Content-Type", "application/json");
		
		string url = Http.CreateURL(urls, null, null);
		HttpData hdata = new HttpData(url);
		hdata.headers = headers;
		hdata.datas = datas;
		hdata.popUp = false;
		hdata.finishedDelegate = (UnityWebRequest www) => {
			// Closes the waiting job before any branch, so every outcome replaces it.
			SceneManager.Instance.Close();
			if (www == null) {
				LoadingJobData ldata = new LoadingJobData(string.Empty);
				ldata.dialogType = DialogType.FadeInOrOut;
				ldata.PutExtra("message", "连接服务器超时！");
				SceneManager.Instance.LoadingJob(ldata);
			}else if(www.isError){
				LoadingJobData ldata = new LoadingJobData(string.Empty);
				ldata.dialogType = DialogType.FadeInOrOut;
				ldata.PutExtra("message", "连接服务器失败！");
				SceneManager.Instance.LoadingJob(ldata);
			}else{
				// The response must be a JSON object with "success" and "data". A successful reply
				// with null data only closes the waiting job.
				IDictionary rdata = (IDictionary) JsonUtil.FromJson(www.downloadHandler.text);
				if (bool.Parse(rdata["success"].ToString()))
				{
					if(rdata["data"]!=null){
						IDictionary dic = rdata["data"] as IDictionary;
						ek_user_purchase aPurchase = JsonUtil.FromJson<ek_user_purchase>(dic);
						// The server's Id is copied into Systemid before the local insert.
						aPurchase.Systemid = aPurchase.Id;
						EkInitManager.Instance.inseartData_ek_user_purchase(aPurchase);
						
						Register.SetString("showad", "2");
						userbill.Push = 0;
						EkInitManager.Instance.updateData_ek_user_billing_list(userbill);
						// Recomputes the discount now that a purchase exists, which can remove the
						// fallback "30%" offer.
						resetDiscount();
						
						// Each type group reports a different assignment code; types 44, 54 and 64
						// report none.
						if(astore.Type == 41 || astore.Type == 42 || astore.Type == 43){
							EkInitManager.Instance.processAssignment(2,EkLessonExtraConstant.formatDate2(),"1505");
						}
						if(astore.Type == 51 || astore.Type == 52 || astore.Type == 53){
							EkInitManager.Instance.processAssignment(2,EkLessonExtraConstant.formatDate2(),"1506");
						}
						if(astore.Type == 61 || astore.Type == 62 || astore.Type == 63){
							EkInitManager.Instance.processAssignment(2,EkLessonExtraConstant.formatDate2(),"1507");
						}
						 
						bindingBook(astore,aPurchase,atype);
					}
				}else{
					LoadingJobData ldata = new LoadingJobData(string.Empty);
					ldata.dialogType = DialogType.FadeInOrOut;
					ldata.PutExtra("message", "连接服务器失败！");
					SceneManager.Instance.LoadingJob(ldata);
				}
			}
		};
		HttpManager.Instance.Post(hdata);
	}
	
	/// <summary>
	/// Types 61–69 get a plain success notice. All other types get a dialog that can open OwnScene
	/// with type "subscribe", as showSubscribe does.
	/// </summary>
	private void bindingBook(ek_system_store astore,ek_user_purchase apurchase,int atype){
		String scontent = getTypeContent(atype);
		string result = "订阅"+getTitleString()+scontent+"学习计划成功!";
		if(astore.Type > 60 && astore.Type<70){
			LoadingJobData ldata = new LoadingJobData(string.Empty);
			ldata.dialogType = DialogType.Yes;
			ldata.PutExtra("title", "温馨提示");
			ldata.PutExtra("message", result);
			SceneManager.Instance.LoadingJob(ldata);
		}else{
			result = "订阅"+getTitleString()+scontent+"学习计划成功!去绑定学习课程吧!";
			LoadingJobData ldata = new LoadingJobData(string.Empty);
			ldata.dialogType = DialogType.YesOrNo;
			ldata.PutExtra("title", "温馨提示");
			ldata.PutExtra("message", result);
			ldata.PutExtra("button1message", "<b>确定</b>");
			ldata.PutExtra("button0message", "取消");
			
			List<object> button0delegates = new List<object>();
			EkDialogBox1.ButtonDelegate delegate0 = (aa) =>{
				LoadingJobData logionInformation = new LoadingJobData(string.Empty);
				logionInformation.PutExtra("message", string.Empty);
				logionInformation.finishedDelegate = delegate(List<object> obj, LoadingJobController job) {
					job.PutExtra("type", "subscribe");
					job.nextSceneName = "OwnScene";
					job.LoadAssetBundle();
				};
				logionInformation.nextScenePopUp = true;
				SceneManager.Instance.LoadingJob(logionInformation);
			};
			button0delegates.Add(delegate0);
			ldata.PutExtra("delegate", button0delegates);
			
			SceneManager.Instance.LoadingJob(ldata);
		}
	}
	
	public void showSubscribe(){
		LoadingJobData logionInformation = new LoadingJobData(string.Empty);
		logionInformation.PutExtra("message", string.Empty);
		logionInformation.finishedDelegate = delegate(List<object> obj, LoadingJobController job) {
			job.PutExtra("type", "subscribe");
			job.nextSceneName = "OwnScene";
			job.LoadAssetBundle();
		};
		logionInformation.nextScenePopUp = true;
		SceneManager.Instance.LoadingJob(logionInformation);
	}

	/// <summary>
	/// Maps the box number to its plan label. Any value other than 2 or 3 falls back to the same
	/// label as 1.
	/// </summary>
	string getTypeContent(int index){
		string result = "包月";
		switch(index){
		case 1:
			result = "包月";
			break;
		case 2:
			result = "包年";
			break;
		case 3:
			result = "包季";
			break;
		}
		return result;
	}
	
	/// <summary>
	/// Reads currentindex rather than a parameter. Tiers 0, 1 and 2 use rows 6x, 5x and 4x; box 1
	/// gives x1, box 2 gives x3 and box 3 gives x2, so tier 1 with box 2 gives "53". Other values
	/// give "41", and a key missing from the dictionary throws KeyNotFoundException.
	/// </summary>
	ek_system_store getStoreType(int index){
		ek_system_store result = mSubscribeDictionary["41"];
		switch(currentindex){
		case 0://卓越
			switch(index){
			case 1:
				result = mSubscribeDictionary["61"];
				break;
			case 2:
				result = mSubscribeDictionary["63"];
				break;
			case 3:
				result = mSubscribeDictionary["62"];
				break;
			}
			break;
		case 1://天才
			switch(index){
			case 1:
				result = mSubscribeDictionary["51"];
				break;
			case 2:
				result = mSubscribeDictionary["53"];
				break;
			case 3:
				result = mSubscribeDictionary["52"];
				break;
			}
			break;
		case 2://好奇
			switch(index){
			case 1:
				result = mSubscribeDictionary["41"];
				break;
			case 2:
				result = mSubscribeDictionary["43"];
				break;
			case 3:
				result = mSubscribeDictionary["42"];
				break;
			}
			break;
		}
		return result;
	}

	string getTitleString() {
		string result = "好奇";
		switch (currentindex) {
			case 0:
			 result = "卓越";
			break;
			case 1:
			 result = "天才";
			break;
			case 2:
			 result = "好奇";
			break;
		}
		return result;
	}

	/// <summary>
	/// value picks the title and feature texts, but prices come from getStoreType, which reads
	/// currentindex when this runs. The icon sprite "store_ico_" + value loads asynchronously and
	/// is left unchanged if the load returns null.
	/// </summary>
	void changeText(int value){
		
		AssetBundleData abData = new AssetBundleData("qicaishisystem");
		abData.objName = "store_ico_"+value;
		abData.type = typeof(Sprite);
		AssetBundleManager.Instance.LoadAssetBundle(abData, (obj) =>
		{
			if (obj != null)
			{
				icoImage.sprite = obj as Sprite;
			}
		});
		switch(value){
		case 0:
			titleText.text = "卓越";
			for (int i = 0; i < contentList.Count; ++i)
			{
				GameObject box = contentList[i];
				// Transform.Find returns null for a missing child, so each row needs a "Text"
				// child or GetComponent throws.
				Text content1 = box.transform.Find("Text").GetComponent<Text>();
				content1.text = getContent1(0, i);
			}
			for (int i = 0; i < contentList2.Count; ++i)
			{
				GameObject box = contentList2[i];
				Text content1 = box.transform.Find("Text1").GetComponent<Text>();
				Text content2 = box.transform.Find("Text2").GetComponent<Text>();
				
				// The third price box shows both Price1 (TextMeshPro) and Price2. The first two
				// show only Price2 under "Image/Text".
				if(i == 2){
					ek_system_store astore =getStoreType(3);
					TMPro.TMP_Text titleprice1 = box.transform.Find("Image/Text1").GetComponent<TMPro.TMP_Text>();
					Text titleprice2 = box.transform.Find("Image/Text2").GetComponent<Text>();
					titleprice1.text = "￥"+astore.Price1;
					titleprice2.text = "￥"+astore.Price2;
				}else{
					Text titleprice = box.transform.Find("Image/Text").GetComponent<Text>();
					if(i == 0){
						ek_system_store astore =getStoreType(1);
						titleprice.text = "￥"+astore.Price2;
					}
					if(i == 1){
						ek_system_store astore =getStoreType(2);
						titleprice.text = "￥"+astore.Price2;
					}
				}
			}
			break;
		case 1:
			titleText.text = "天才";
			for (int i = 0; i < contentList.Count; ++i)
			{
				GameObject box = contentList[i];
				Text content1 = box.transform.Find("Text").GetComponent<Text>();
				content1.text = getContent1(1, i);
			}
			for (int i = 0; i < contentList2.Count; ++i)
			{
				GameObject box = contentList2[i];
				Text content1 = box.transform.Find("Text1").GetComponent<Text>();
				Text content2 = box.transform.Find("Text2").GetComponent<Text>();
				
				if(i == 2){
					ek_system_store astore =getStoreType(3);
					TMPro.TMP_Text titleprice1 = box.transform.Find("Image/Text1").GetComponent<TMPro.TMP_Text>();
					Text titleprice2 = box.transform.Find("Image/Text2").GetComponent<Text>();
					titleprice1.text = "￥"+astore.Price1;
					titleprice2.text = "￥"+astore.Price2;
				}else{
					Text titleprice = box.transform.Find("Image/Text").GetComponent<Text>();
					if(i == 0){
						ek_system_store astore =getStoreType(1);
						titleprice.text = "￥"+astore.Price2;
					}
					if(i == 1){
						ek_system_store astore =getStoreType(2);
						titleprice.text = "￥"+astore.Price2;
					}
				}
			}
			break;
		default:
			titleText.text = "好奇";
			for (int i = 0; i < contentList.Count; ++i)
			{
				GameObject box = contentList[i];
				Text content1 = box.transform.Find("Text").GetComponent<Text>();
				content1.text = getContent1(2, i);
			}
			for (int i = 0; i < contentList2.Count; ++i)
			{
				GameObject box = contentList2[i];
				Text content1 = box.transform.Find("Text1").GetComponent<Text>();
				Text content2 = box.transform.Find("Text2").GetComponent<Text>();
				
				if(i == 2){
					ek_system_store astore =getStoreType(3);
					TMPro.TMP_Text titleprice1 = box.transform.Find("Image/Text1").GetComponent<TMPro.TMP_Text>();
					Text titleprice2 = box.transform.Find("Image/Text2").GetComponent<Text>();
					titleprice1.text = "￥"+astore.Price1;
					titleprice2.text = "￥"+astore.Price2;
				}else{
					Text titleprice = box.transform.Find("Image/Text").GetComponent<Text>();
					if(i == 0){
						ek_system_store astore =getStoreType(1);
						titleprice.text = "￥"+astore.Price2;
					}
					if(i == 1){
						ek_system_store astore =getStoreType(2);
						titleprice.text = "￥"+astore.Price2;
					}
				}
			}
			break;
		}
	}

	/// <summary>
	/// Returns feature row text by tier (0, 1 or 2) and row position 0–6. Any other tier or
	/// position gives an empty string.
	/// </summary>
	string getContent1(int type, int index) {
		string result = string.Empty;
		switch(type){
		case 0:
			switch(index){
			case 0:
				result = "无限时间";
				break;
			case 1:
				result = "适用于所有课程<size=30>(自动绑定所有课程)</size>";
				break;
			case 2:
				result = "解锁全部主题";
				break;
			case 3:
				result = "解锁全部学习技能";
				break;
			case 4:
				result = "去除广告";
				break;
			case 5:
				result = "每日登录奖励99金币";
				break;
			case 6:
				result = "每日登录奖励10宝石";
				break;
			}
			break;
		case 1:
			switch(index){
			case 0:
				result = "无限时间";
				break;
			case 1:
				result = "适用于一门课程<size=30>(只能绑定一门课程)</size>";
				break;
			case 2:
				result = "解锁全部主题";
				break;
			case 3:
				result = "解锁全部学习技能";
				break;
			case 4:
				result = "去除广告";
				break;
			case 5:
				result = "每日登录奖励99个金币";
				break;
			case 6:
				result = "每日登录奖励10宝石(仅限包年)";
				break;
			}
			break;
		case 2:
			switch(index){
			case 0:
				result = "每天增加15分钟";
				break;
			case 1:
				result = "适用于一门课程<size=30>(只能绑定一门课程)</size>";
				break;
			case 2:
				result = "解锁全部主题";
				break;
			case 3:
				result = "解锁全部学习技能";
				break;
			case 4:
				result = "去除广告";
				break;
			case 5:
				result = "每日登录奖励99个金币";
				break;
			case 6:
				result = "每日登录奖励10宝石(仅限包年)";
				break;
			}
			break;
		}
		return result;
	}

	void Update () {
	}
}
