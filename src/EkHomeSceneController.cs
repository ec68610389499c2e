/*
 * Runs the home scene. Start fills the store lookup, seeds the user's assignments in the local
 * database, checks whether the cloud study database must be synced, greets a new user and preloads
 * an ad sprite. The menu buttons switch pages through resetMenu, which keeps currentPage,
 * currentMenu and currentIndex in step with pageArray and menuArray by position. Most navigation
 * goes through SceneManager.LoadingJob. A wait dialog is shown, and its finishedDelegate fills the
 * job's extras, sets nextSceneName and calls LoadAssetBundle. Adding a book fetches missing
 * database archives as bundles, unpacks them one at a time through EkFileSaveAndZip callbacks,
 * then queries categories and opens CategoryScene.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using ElroLin;
using CydeLin;
using UnityEngine.Networking;


public class EkHomeSceneController : EkSceneController
{
	/// <summary>
	/// Singleton slot. It is filled by the first Awake, or by the getter when no scene object has
	/// awoken yet.
	/// </summary>
	private static EkHomeSceneController instance = null;
	/// <summary>
	/// If none exists, a bare GameObject named EkHomeSceneController gets this component. Its Awake
	/// runs inside AddComponent, so instance is already set when the assignment repeats it.
	/// </summary>
	public static EkHomeSceneController Instance
	{
		get
		{
			if (instance == null)
			{
				Debug.Log("create");
				GameObject obj = new GameObject();
				instance = obj.AddComponent<EkHomeSceneController>();
				obj.name = "EkHomeSceneController";
			}
			
			return instance;
		}
	}
	
	/// <summary>
	/// Parallel to menuArray by position. The code uses index 0 for home, 1 for store and 4 for
	/// person, so both arrays need an entry at index 4.
	/// </summary>
	[SerializeField]
	private GameObject[] pageArray;
	[SerializeField]
	private GameObject[] menuArray;

	/// <summary>
	/// Must be set in the inspector to the page and menu showing at load. resetMenu hides and
	/// recolours these first, before touching the new ones.
	/// </summary>
	[SerializeField]
	private GameObject currentPage;
	[SerializeField]
	private GameObject currentMenu;
	[SerializeField]
	private Text friendText;
	
	private List<string> mList=new List<string>();
	
	/// <summary>
	/// Paired with APP_ASSETBUNDLES by position. checkAppSqlite reads database i from this array
	/// and bundle i from the other, so both need the same length.
	/// </summary>
	public static readonly String[] APP_SQLITE=new String[]{"bookcategory","systemdb"};
	public static readonly String[] APP_ASSETBUNDLES=new String[]{"qicaishibook","qicaishisystem"};
	/// <summary>
	/// Menu selection that the buttons compare against to ignore a repeat press. It starts at 0,
	/// which is home; resetMenu writes currentIndex but leaves this field to its callers.
	/// </summary>
	private int index;
	private int currentIndex;
	
	/// <summary>
	/// Sent to CategoryScene as the "type" extra. showBookDetail sets "detail", and the scene's
	/// finish delegate restores "category".
	/// </summary>
	private String categorytype="category";
	
	/// <summary>
	/// Bundles for databases missing from persistentDataPath. checkAppSqlite fills it and addBook
	/// hands it to the loading job.
	/// </summary>
	private List<AssetBundleData> assetBundles=new List<AssetBundleData>();
	private LoadingJobController mJob;
	
	public EvroRo.Query query;
	private bool isFinish;
	/// <summary>
	/// TextAssets returned by the addBook job, unpacked in order by zipIndex.
	/// </summary>
	private List<object> fileList= new List<object>();
	
	private object bookitemdata;

	/// <summary>
	/// The unpack in progress. Its aEvent reports to CallbackFileZiper, and processFileDone clears
	/// it.
	/// </summary>
	private EkFileSaveAndZip fileSaveAndZiper;
	FileSaveZipStatus fileStatus;
	/// <summary>
	/// The wait job captured in addBook's finishedDelegate. processFileDone uses it to open
	/// CategoryScene, so it must be set before that runs.
	/// </summary>
	private LoadingJobController currentJob;
	public int zipIndex;
	
    /// <summary>
    /// Keeps the first instance as the singleton; a later instance leaves instance pointing at the
    /// first.
    /// </summary>
    public override void Awake()
    {
        Debug.Log("home Awake");
        base.Awake();
		isCache=true;
		if (instance == null) {
			instance=this;
		}
    }
    // Use this for initialization
    public void Start()
    {
		processStore();
		processAssignment();
        Debug.Log("EkHomeSceneController Start refresh");
		processCloudDB();
		
		processNewUser();
		StartCoroutine(preloadDialogAd());
    }
	
	private void processNewUser(){
		if(EkInitManager.Instance.isNewUser){
			// Shows randomid from Register (default "0") inside a rich-text colour tag, as a
			// global message.
			String msg="热烈欢迎新同学<color=#FF00FF>"+ElroLin.Register.GetString ("randomid", "0")+"</color>加入七彩课学习系统！"; 
			EkInitManager.Instance.processGlobalMessage(msg);
			// The flag is cleared so the greeting shows only once for this new user.
			EkInitManager.Instance.isNewUser = false;
			
			
		}
	}
	
	/// <summary>
	/// Waits one frame, then loads only if no ad sprite is cached yet. A null result leaves the
	/// slot empty, so a later Start tries again.
	/// </summary>
	private IEnumerator preloadDialogAd(){
		yield return null;
		if(EkInitManager.Instance.loadingadsprite == null){
			AssetBundleData mAssetBundleData = new AssetBundleData("qicaishisystem");
			mAssetBundleData.objName = "qicaishiad";
			mAssetBundleData.type = typeof(Sprite);
			AssetBundleManager.Instance.LoadAssetBundle(mAssetBundleData, (obj) =>{
				if(obj != null){
					EkInitManager.Instance.loadingadsprite = obj;
				}
			});
		}
	}

	public void resetCache(){
		isCache=false;
	}

    /// <summary>
    /// data is expected to be a List&lt;object&gt; holding a Dictionary. Only the presence of the
    /// "refresh" key matters, not its value.
    /// </summary>
    public override void OnReset(System.Object data)
    {
        base.OnReset(data);
        List<System.Object> mList = data as List<System.Object>;
        Dictionary<string, System.Object> mRef = Util.GetListObject<Dictionary<string, System.Object>>(mList);
        if (mRef.ContainsKey("refresh"))
        {
            Debug.Log("EkHomeSceneController refresh");
			// Reloads the user's lessons, then rebuilds the home list from them. This is the same
			// sequence as refreshStudyLessons.
			EkInitManager.Instance.getUserStudyLesssons();
            EkHomeDataSourceMgr1.Get.DoRefreshDataSource();
            EkHomeScrollView1 sv = EkHomeDataSourceMgr1.Get.gameObject.GetComponent<EkHomeScrollView1>();
            sv.refreshListView();
        }
    }
	
    /// <summary>
    /// Needs EkMask and EkHomeTopBox on this GameObject. It turns on the mask object and refreshes
    /// the mail indicator.
    /// </summary>
    public override void OnSet(System.Object data)
    {
		Debug.Log("home onset");
        base.OnSet(data);
        List<System.Object> mList = data as List<System.Object>;

        EkMask mask = this.gameObject.GetComponent<EkMask>();
        GameObject obj = mask.mask;
        obj.SetActive(true);

        EkHomeTopBox top = this.gameObject.GetComponent<EkHomeTopBox>();
        top.refreshMail();
    }

	/// <summary>
	/// The click sound plays even when home is already selected. The cloud check reruns only after
	/// a login or register, and processCloudDB clears that flag.
	/// </summary>
	public void menuHomeButton (){
		EkLessonManager.Instance.playAudio("mainclick");
		if(index == 0){
			return;
		}
		index = 0;
		resetMenu(index);
		if(EkInitManager.Instance.isLoginOrRegister){
			processCloudDB();
		}
	}

    public void menuStoreButton()
    {
		EkLessonManager.Instance.playAudio("mainclick");
        if (index == 1)
        {
            return;
        }
        index = 1;
        resetMenu(index);
		// resetMenu has already swapped currentPage, so this reads the store page just shown.
		EkHomeStore home = currentPage.GetComponent<EkHomeStore>();
		home.showStoreBox();
    }
    /// <summary>
    /// Opens the question scene without changing index or the visible page.
    /// </summary>
    public void menuFriendButton()
    {
		EkLessonManager.Instance.playAudio("mainclick");
		processAppAsk();
    }

    /// <summary>
    /// Opens the leaderboard without changing index or the visible page.
    /// </summary>
    public void menuSnsButton()
    {
		EkLessonManager.Instance.playAudio("mainclick");
		processLeaderboard();
    }

    /// <summary>
    /// The person page's sprites load once and are kept in homeBundleObject, so later presses take
    /// the else branch straight away.
    /// </summary>
    public void menuPersonButton()
    {
		EkLessonManager.Instance.playAudio("mainclick");
        if (index == 4)
        {
            return;
        }
		if(EkHomeDataSourceMgr1.Get.homeBundleObject == null){
			List<AssetBundleData> assetBundlesList = new List<AssetBundleData>();
			AssetBundleData mAssetBundleData = new AssetBundleData("qicaishisystem");
			mAssetBundleData.objName = "home";
			mAssetBundleData.type = typeof(TextAsset);
			// First loads the "home" TextAsset. Its JSON lists sprite names in _Sprite.
			AssetBundleManager.Instance.LoadAssetBundle(mAssetBundleData, (obj) =>{
				Debug.Log(obj);
				if(obj != null){
					TextAsset text = obj as TextAsset;
					EkHomeSceneData data = JsonUtil.FromJson<EkHomeSceneData>(text.text);
					Debug.Log("processFileDone home:"+text.text);
					// For example, two names in _Sprite queue two Sprite bundles from
					// "qicaishisystem".
					for(int i = 0 ; i < data._Sprite.Length; i++){
						assetBundlesList.Add(new AssetBundleData("qicaishisystem",data._Sprite[i],typeof(Sprite)));
					}
					Debug.Log("processFileDone home2:");
					
					LoadingJobData loadingJobData = new LoadingJobData (string.Empty);
	                loadingJobData.PutExtra("message", "请稍等...");
	                loadingJobData.assetBundles = assetBundlesList;
					loadingJobData.finishedDelegate = delegate(List<System.Object> obj2, LoadingJobController job) {
						Debug.Log("processFileDone home2:"+obj2);
						// Closes the wait dialog before the page is filled. index becomes 4 only
						// here, once the sprites have arrived.
						SceneManager.Instance.Close(null);
						EkHomeDataSourceMgr1.Get.homeBundleObject = obj2;
						EkHomePersonDataSourceMgr.Get.DoRefreshDataSource();
				        EkHomePersonScrollView sv = EkHomePersonDataSourceMgr.Get.gameObject.GetComponent<EkHomePersonScrollView>();
				        sv.refreshListView();
				        index = 4;
				        resetMenu(index);
					};
					SceneManager.Instance.LoadingJob (loadingJobData);
				}
			});
		}else{
			index = 4;
	        EkHomePersonDataSourceMgr.Get.DoRefreshDataSource();
	        EkHomePersonScrollView sv = EkHomePersonDataSourceMgr.Get.gameObject.GetComponent<EkHomePersonScrollView>();
	        sv.refreshListView();
	        resetMenu(index);
		}
    }

    /// <summary>
    /// The parameter shadows the field, so this method never changes the field index. Example:
    /// resetMenu(1) from home hides page 0, whitens menu 0, then shows page 1 and tints menu 1 in
    /// (1, 0.4, 0.4).
    /// </summary>
    public void resetMenu(int index)
    {
        currentPage.SetActive(false);
        EkMenuItem eki = currentMenu.GetComponent<EkMenuItem>();
        eki.menuIcon.color = Color.white;
        eki.menuText.color = Color.white;

        GameObject page = pageArray[index];
        page.SetActive(true);

        GameObject menu = menuArray[index];
        EkMenuItem eki2 = menu.GetComponent<EkMenuItem>();
        eki2.menuIcon.color = new Color(1f, 0.4f, 0.4f, 1f);
        eki2.menuText.color = new Color(1f, 0.4f, 0.4f, 1f);
        currentPage = page;
        currentMenu = menu;
		currentIndex = index;
    }

    /// <summary>
    /// Shows a wait dialog. Inside its finishedDelegate it posts for the questions of lesson 1000
    /// (type 1, page 0), then opens AskScene from the same job.
    /// </summary>
    public void processAppAsk()
    {
        ElroLin.ItemData itemData = new ElroLin.ItemData();
        EvroRo.ek_user_lesson mlesson = new EvroRo.ek_user_lesson();
        mlesson.Lessonid = 1000;
        itemData.mUserLesson = mlesson;
        LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
        loadingJobData.PutExtra("message", "请稍等...");
        loadingJobData.finishedDelegate = delegate (List<System.Object> obj, LoadingJobController job) {
            List<string> url = new List<string>();
            url.Add(EkInitManager.Instance.BaseServerUrl);
            url.Add("ask");
            url.Add("getlessonask");
            Dictionary<string, string> mFormData = new Dictionary<string, string>();
            mFormData.Add("lessonid", "1000");
            mFormData.Add("type", "1");
            mFormData.Add("page", "0");
            Dictionary<string, string> mHeaders = new Dictionary<string, string>();
            mHeaders.Add("Content-Type", "application/json");
            String urls = ElroLin.Http.CreateURL(url);
            ElroLin.HttpData httpData = new ElroLin.HttpData(urls);
            httpData.headers = mHeaders;
            httpData.datas = mFormData;
            httpData.popUp = false;
            httpData.finishedDelegate = delegate(UnityWebRequest www) {
                // A null request is treated as a timeout. Each failure path closes the wait dialog
                // before showing a fading message, so the user stays on home.
                if (www == null) {
                    SceneManager.Instance.Close(null);
                    LoadingJobData ldata = new LoadingJobData(string.Empty);
					ldata.dialogType = DialogType.FadeInOrOut;
                    ldata.PutExtra("message", "连接服务器超时！");
                    SceneManager.Instance.LoadingJob(ldata);
                    return;
                } else if (www.isError) {
                    SceneManager.Instance.Close(null);
                    LoadingJobData ldata = new LoadingJobData(string.Empty);
					ldata.dialogType = DialogType.FadeInOrOut;
                    ldata.PutExtra("message", "连接服务器失败！");
                    SceneManager.Instance.LoadingJob(ldata);
                    return;
                } else {
                    Debug.Log(www.downloadHandler.text);
                    var reply = JsonUtil.FromJson(www.downloadHandler.text);
                    // The reply must carry "success" as a value whose text bool.Parse accepts,
                    // that is "true" or "false" in any case.
                    bool issuccess = bool.Parse(reply["success"].ToString());
                    if (issuccess) {
                        List<EvroRo.ek_system_lesson_ask> systemaskdatas = new List<EvroRo.ek_system_lesson_ask>();
                        if (reply["data"] != null) {
                            System.Collections.IList askDatas = reply["data"] as System.Collections.IList;
                            for (int i = 0; i < askDatas.Count; i++) {
                                var data = askDatas[i] as System.Collections.IDictionary;
                                var ask = JsonUtil.FromJson<EvroRo.ek_system_lesson_ask>(data);
                                // Systemid is copied from the server Id of each question row.
                                ask.Systemid = ask.Id;
                                systemaskdatas.Add(ask);
                            }
                        }
                        itemData.mLessonAsk = systemaskdatas;
                        itemData.mPage = 0;

                        // When the list is empty, it is filled with every system lesson, taken
                        // from a query with an empty condition.
                        if (itemData.mBookLessonList == null)
                        {
                            var lessons = EkInitManager.Instance.selectData_ek_system_lesson(string.Empty);
                            List<EvroRo.ek_system_lesson> lessonArray = new List<EvroRo.ek_system_lesson>(lessons);
                            itemData.mBookLessonList = lessonArray;
                        }
                        Debug.Log("ok");
                        // The ItemData and asktype "1" travel to AskScene as job extras.
                        job.PutExtra("lessondata", itemData);
                        job.PutExtra("asktype", "1");
                        job.nextSceneName = "AskScene";
                        job.LoadAssetBundle(null);
                    } else {
                        SceneManager.Instance.Close(null);
                        LoadingJobData ldata = new LoadingJobData(string.Empty);
						ldata.dialogType = DialogType.FadeInOrOut;
                        ldata.PutExtra("message", "获取问答失败！");
                        SceneManager.Instance.LoadingJob(ldata);
                        return;
                    }
                }
            };
            ElroLin.HttpManager.Instance.Post(httpData);
        };
        loadingJobData.nextScenePopUp = true;
        SceneManager.Instance.LoadingJob(loadingJobData);
    }

    /// <summary>
    /// First syncs three user tables through processUpdateData. The leaderboard opens after that
    /// whatever the sync's success value.
    /// </summary>
    public void processLeaderboard()
    {
		Action InnerShowLeaderboard = delegate () {
			ElroLin.ItemData itemData = new ElroLin.ItemData();
			EvroRo.ek_user_lesson mlesson = new EvroRo.ek_user_lesson();
			mlesson.Lessonid = 1000;
			itemData.mUserLesson = mlesson;
			// Both shared lists are emptied before the request, so LeaderBoardScene sees only this
			// reply's rows.
			EkLessonManager.Instance.userActivityLeaderboardList.Clear();
			EkLessonManager.Instance.usersLeaderboarList.Clear();
			LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
			loadingJobData.PutExtra("message", "请稍等...");
			loadingJobData.finishedDelegate = delegate (List<System.Object> obj, LoadingJobController job) {
				List<string> url = new List<string>();
				url.Add(EkInitManager.Instance.BaseServerUrl);
				url.Add("app");
				url.Add("getleaderboard");
				Dictionary<string, string> mFormData = new Dictionary<string, string>();
				mFormData.Add("lessonid", mlesson.Lessonid.ToString());
				// Leaderboard type "31" is sent to the server and passed to the scene as
				// leaderboardtype.
				mFormData.Add("type", "31");
				Dictionary<string, string> mHeaders = new Dictionary<string, string>();
				mHeaders.Add("Content-Type", "application/json");
				String urls = ElroLin.Http.CreateURL(url);
				ElroLin.HttpData httpData = new ElroLin.HttpData(urls);
				httpData.headers = mHeaders;
				httpData.datas = mFormData;
				httpData.popUp = false;
				httpData.finishedDelegate = delegate(UnityWebRequest www) {
					if (www == null) {
						SceneManager.Instance.Close(null);
						LoadingJobData ldata = new LoadingJobData(string.Empty);
						ldata.dialogType = DialogType.FadeInOrOut;
						ldata.PutExtra("message", "连接服务器超时！");
						SceneManager.Instance.LoadingJob(ldata);
						return;
					} else if (www.isError) {
						SceneManager.Instance.Close(null);
						LoadingJobData ldata = new LoadingJobData(string.Empty);
						ldata.dialogType = DialogType.FadeInOrOut;
						ldata.PutExtra("message", "连接服务器失败！");
						SceneManager.Instance.LoadingJob(ldata);
						return;
					} else {
						Debug.Log(www.downloadHandler.text);
						var reply = JsonUtil.FromJson(www.downloadHandler.text);
						bool issuccess = bool.Parse(reply["success"].ToString());
						if (issuccess) {
							// "data" rows become ek_users in usersLeaderboarList, and "lessondata"
							// rows become ek_user_activity in userActivityLeaderboardList. A
							// missing key leaves its list empty.
							if (reply["data"]!= null) {
								System.Collections.IList leaderboarddatas = reply["data"] as System.Collections.IList;
								for (int i = 0; i < leaderboarddatas.Count; i++) {
									var data = leaderboarddatas[i] as System.Collections.IDictionary;
									var users = JsonUtil.FromJson<EvroRo.ek_users>(data);
									EkLessonManager.Instance.usersLeaderboarList.Add(users);
								}
							}
							if (reply["lessondata"]!= null) {
								System.Collections.IList leaderboardlessondatas = reply["lessondata"] as System.Collections.IList;
								for (int i = 0; i < leaderboardlessondatas.Count; i++) {
									var data = leaderboardlessondatas[i] as System.Collections.IDictionary;
									var activity = JsonUtil.FromJson<EvroRo.ek_user_activity>(data);
									EkLessonManager.Instance.userActivityLeaderboardList.Add(activity);
								}
							}
							job.PutExtra("lessondata", itemData);
							job.PutExtra("type", "leaderboard");
							job.PutExtra("leaderboardtype", "31");
							job.nextSceneName = "LeaderBoardScene";
							job.LoadAssetBundle(null);
						} else {
							SceneManager.Instance.Close(null);
							LoadingJobData ldata = new LoadingJobData(string.Empty);
							ldata.dialogType = DialogType.FadeInOrOut;
							ldata.PutExtra("message", "获取排行榜失败！");
							SceneManager.Instance.LoadingJob(ldata);
						}
					}
				};
				ElroLin.HttpManager.Instance.Post(httpData);
			};
			loadingJobData.nextScenePopUp = true;
			SceneManager.Instance.LoadingJob(loadingJobData);
		};

		// The table names are joined by pipes into a single argument.
		string database = "ek_user_activity|ek_user_lesson|ek_user_lesson_skill";
		EkInitManager.Instance.processUpdateData(database,(success) => {
			InnerShowLeaderboard();
		});
        
    }

    /// <summary>
    /// Opens StoreScene as a popup with type "product". The wait dialog shows an empty message.
    /// </summary>
    public void showStoreProduct()
    {
        LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
        loadingJobData.PutExtra("message", string.Empty);
        loadingJobData.finishedDelegate = delegate (List<System.Object> obj, LoadingJobController job) {
            job.PutExtra("type", "product");
            job.nextSceneName = "StoreScene";
            job.LoadAssetBundle(null);
        };
        loadingJobData.nextScenePopUp = true;
        SceneManager.Instance.LoadingJob(loadingJobData);
    }

    /// <summary>
    /// Same as showStoreProduct, with type "diamond".
    /// </summary>
    public void showStoreDiamond()
    {
        LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
        loadingJobData.PutExtra("message", string.Empty);
        loadingJobData.finishedDelegate = delegate (List<System.Object> obj, LoadingJobController job) {
            job.PutExtra("type", "diamond");
            job.nextSceneName = "StoreScene";
            job.LoadAssetBundle(null);
        };
        loadingJobData.nextScenePopUp = true;
        SceneManager.Instance.LoadingJob(loadingJobData);
    }

    /// <summary>
    /// Opens the word scene in "study" mode.
    /// </summary>
    public void showWord()
    {
        showWord("study");
    }

    /// <summary>
    /// The word cards without the clock ("card"), or a game ("play") of subskilltype (as
    /// EkEnglishWordDataSourceMgr.showPlayModel reads it) at a difficulty of 1 to 3.
    /// </summary>
    public void showPlay(string gametype, int subskilltype, int difficulty)
    {
        EkLessonManager.Instance.subskilltype = subskilltype;
        EkLessonManager.Instance.subskilldifficultytype = difficulty;
        showWord(gametype);
    }

    /// <summary>
    /// WordScene in the mode on the lesson studied (EkLessonManager.processEnglishWord); a user with
    /// no lesson is told so and stays here.
    /// </summary>
    public void showWord(string gametype)
    {
        // Lessons are reloaded first, so the null check reflects the current store. With none, a
        // fading message shows and no scene opens.
        EkInitManager.Instance.getUserStudyLesssons();
        if (EkInitManager.Instance.userStudyLessons == null) {
            LoadingJobData ldata = new LoadingJobData(string.Empty);
            ldata.dialogType = DialogType.FadeInOrOut;
            ldata.PutExtra("message", "还没有课程，请先添加课程！");
            SceneManager.Instance.LoadingJob(ldata);
            return;
        }
        LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
        loadingJobData.PutExtra("message", string.Empty);
        loadingJobData.finishedDelegate = delegate (List<System.Object> obj, LoadingJobController job) {
            job.PutExtra("gametype", gametype);
            job.nextSceneName = "WordScene";
            job.LoadAssetBundle(null);
        };
        SceneManager.Instance.LoadingJob(loadingJobData);
    }
	
	private void getChatMessage(){
		
	}

	/// <summary>
	/// For each database/bundle pair, any leftover zip is deleted first, even when the .sqlite
	/// exists. Example: if only bookcategory.sqlite is missing, only bundle "qicaishibook", object
	/// "bookcategory", is queued.
	/// </summary>
	private void checkAppSqlite(){
		assetBundles.Clear();
		for(int i = 0 ; i<APP_SQLITE.Length;i++){
			string dbname = APP_SQLITE[i];
			string bundlename = APP_ASSETBUNDLES[i];
			string path = Application.persistentDataPath + "/"+dbname+".sqlite";
			string zip = Application.persistentDataPath + "/"+dbname+".zip";
            if(File.Exists(zip)){
                File.Delete(zip);
            }
			if(File.Exists(path)){
				continue;
			}else{
				AssetBundleData mAssetBundleData = new AssetBundleData(bundlename);
				mAssetBundleData.objName = dbname;
				mAssetBundleData.type = typeof(TextAsset);
				assetBundles.Add(mAssetBundleData);
			}
		}
	}
	
	/// <summary>
	/// True when systemdb.sqlite exists. Otherwise, if systemdb.zip exists, it is unzipped into
	/// persistentDataPath and true is returned; else false.
	/// </summary>
	private bool checkSystemSqlite(){
		String dbname = "systemdb";
		string path = Application.persistentDataPath + "/"+dbname+".sqlite";
		if(File.Exists(path)){
			return true;
		}else{
			String zip = Application.persistentDataPath + "/"+dbname+".zip";
			String zipname = dbname+".zip";
			if(File.Exists(zip)){
				path = Application.persistentDataPath + "/";
				EkInitManager.Instance.unzipFile(zip,path,1,zipname);
				return true;
			}else{
                return false;
			}
		}
	}

	/// <summary>
	/// Same check as checkSystemSqlite, for bookcategory.
	/// </summary>
	private bool checkSqlite(){
		String dbname = "bookcategory";
		string path = Application.persistentDataPath + "/"+dbname+".sqlite";
		if(File.Exists(path)){
			return true;
		}else{
			String zip = Application.persistentDataPath + "/"+dbname+".zip";
			String zipname = dbname+".zip";
			if(File.Exists(zip)){
				path = Application.persistentDataPath + "/";
				EkInitManager.Instance.unzipFile(zip,path,1,zipname);
				return true;
			}else{
                return false;
			}
		}
	}

    /// <summary>
    /// The scene name goes straight into LoadingJobData, so no finishedDelegate is needed.
    /// </summary>
    public void showFriendList()
    {
        LoadingJobData loadingJobData = new LoadingJobData("FriendScene");
        loadingJobData.PutExtra("message", string.Empty);
        loadingJobData.nextScenePopUp = true;
        SceneManager.Instance.LoadingJob(loadingJobData);
    }
    /// <summary>
    /// Switches CategoryScene to detail mode for this book, then runs the normal addBook flow.
    /// </summary>
    public void showBookDetail(object bookdata){
		categorytype="detail";
        bookitemdata = bookdata;
		addBook();
    }
	
	/// <summary>
	/// Clears the state of any earlier run, then queues only the databases missing on disk.
	/// </summary>
	public void addBook(){
		Debug.Log("home add book");
		EkLessonManager.Instance.playAudio("mainclick");
		assetBundles.Clear();
		fileList.Clear();
		currentJob = null;
		checkAppSqlite();
		
		LoadingJobData loadingJobData=new LoadingJobData(string.Empty);
		// With nothing missing, the job gets no bundles, obj comes back empty and processFileDone
		// runs directly.
		if (assetBundles.Count>0) {
			loadingJobData.assetBundles = assetBundles;
		}
	    loadingJobData.PutExtra ("message", "请稍等...");
		loadingJobData.nextScenePopUp = true;
		loadingJobData.finishedDelegate=delegate(List<object> obj,LoadingJobController job) {
			currentJob = job;
			if (obj.Count>0) {
				fileList.AddRange(obj);
				processFileData();
			}else{
				processFileDone();
			}
		};
		SceneManager.Instance.LoadingJob(loadingJobData);
	}
	
	/// <summary>
	/// Restarts unpacking from the first archive; an empty list goes straight to the category
	/// scene.
	/// </summary>
	public void processFileData(){
        if(fileList.Count > 0){
            zipIndex = 0;
            processFileNext();
        }else{
            processFileDone();
        }
	}

	/// <summary>
	/// Unpacks the fetched archives one at a time. Only DecompressOver advances zipIndex and starts
	/// the next one; DecompressError closes the wait. When zipIndex reaches the count, the category
	/// scene opens.
	/// </summary>
	private void processFileNext(){
		Debug.Log("processFileNext:"+index+"="+fileList.Count);
		if(zipIndex>=fileList.Count){
			processFileDone();
			return;
		}else{
			// Each entry must be a TextAsset. The archive name is its asset name plus ".zip", for
			// example "bookcategory.zip".
			TextAsset text = fileList[zipIndex] as TextAsset;
			string zipname=text.name+".zip";
			fileSaveAndZiper = EkFileSaveAndZip.SaveFile(text.bytes, zipname, String.Empty,true);
			fileSaveAndZiper.aEvent = CallbackFileZiper;
		}
	}
	
	/// <summary>
	/// Stores the latest status in fileStatus. Only the two decompress end states change control
	/// flow; the others only log.
	/// </summary>
	void CallbackFileZiper(FileSaveZipStatus initStatus)
    {
		fileStatus = initStatus;
        if (initStatus == FileSaveZipStatus.SaveStart){
			Debug.Log("SaveStart");
		}else if (initStatus==FileSaveZipStatus.Save){
			Debug.Log("Save:"+fileSaveAndZiper.SaveProgress);
		}else if (initStatus==FileSaveZipStatus.SaveOver){
			Debug.Log("SaveOver");
		}else if (initStatus==FileSaveZipStatus.DecompressStart){
			Debug.Log("DecompressStart");
		}else if (initStatus==FileSaveZipStatus.DecompressError){
			Debug.Log("DecompressError");
			// The wait closes and the user stays home; the next addBook fetches the archive again.
			SceneManager.Instance.Close(null);
			EkDialogManager.Instance.showDialogPromptBox("数据解压失败！");
		}else if (initStatus==FileSaveZipStatus.DecompressOver){
			zipIndex++;
			processFileNext();
		}
    }

	/// <summary>
	/// Roots with position 1 or higher are read from BookQuery in id order. Both category maps are
	/// keyed by root title and passed as job extras.
	/// </summary>
	private void processFileDone(){
		fileSaveAndZiper = null;

		// query must be assigned before getSecondCategory, which reads this field.
		query = EkInitManager.Instance.BookQuery;
		EvroRo.ek_category_root[] roots = query.SELECT<EvroRo.ek_category_root>("WHERE position >=1 ORDER BY id ASC");
		Dictionary<string,object> secondcate = getSecondCategory(roots);
		Dictionary<string,object> hotcate = getHotLesson(roots);
		currentJob.PutExtra("category_root", roots);
		currentJob.PutExtra ("category_second", secondcate);
		currentJob.PutExtra ("system_hot_lesson", hotcate);
		currentJob.PutExtra ("type", categorytype);
		currentJob.PutExtra ("bookdata", bookitemdata);
		List<System.Object> list=new List<System.Object> ();
		// Passed in a list under "bookdelegate". When the category scene calls it, detail mode is
		// reset and the home lesson list is rebuilt.
		EkCategorySceneController.FinishDelegate call = delegate () {
			categorytype = "category";
            EkInitManager.Instance.getUserStudyLesssons();
            EkHomeDataSourceMgr1.Get.DoRefreshDataSource();
            EkHomeScrollView1 sv = EkHomeDataSourceMgr1.Get.gameObject.GetComponent<EkHomeScrollView1>();
            sv.refreshListView();
		};
		list.Add (call);
		currentJob.PutExtra ("bookdelegate", list);
		currentJob.nextSceneName = "CategoryScene";
		currentJob.LoadAssetBundle(null);
	}

	/// <summary>
	/// For each root but the last, reads SystemQuery hot lessons with position 1 under that root's
	/// id. The last root gets the position 0 rows. Example: root ids 3, 5, 8 use filters 3 and 5,
	/// and root 8's title maps to the position 0 lessons. Dictionary.Add throws on a repeated
	/// title, so titles must be unique.
	/// </summary>
	private Dictionary<string,object> getHotLesson(EvroRo.ek_category_root[] aroots){
		Dictionary<string,object> books=new Dictionary<string,object>();
		if (aroots!=null&&aroots.Length>0) {
			for (int i = 0; i < aroots.Length; i++) {
				EvroRo.ek_category_root root = aroots[i];
				string condition = "WHERE position = 1 And categoryfirstid = " + root.Id + " ORDER BY id ASC";
				if (i == aroots.Length - 1) {
					condition = "WHERE position = 0 ORDER BY id ASC";
				}
				EvroRo.ek_system_hot_lesson[] lessons = EkInitManager.Instance.SystemQuery.SELECT<EvroRo.ek_system_hot_lesson>(condition);
				books.Add (root.Title,lessons);
			}
		}
		return books;
	}

	/// <summary>
	/// Visible (visible = 0) children of each root, ordered by position, read from BookQuery.
	/// Titles must be unique, as in getHotLesson.
	/// </summary>
	private Dictionary<string,object> getSecondCategory(EvroRo.ek_category_root[] aroots){
		Dictionary<string,object> books=new Dictionary<string,object>();
		if (aroots!=null&&aroots.Length>0) {
			for (int i = 0; i < aroots.Length; i++) {
				EvroRo.ek_category_root root = aroots[i];
                string condition = "WHERE parentid =" + root.Id + " And visible = 0 ORDER BY position ASC";
				EvroRo.ek_category_second[] seconds = query.SELECT<EvroRo.ek_category_second>(condition);
				books.Add (root.Title,seconds);
			}
		}
		return books;
	}
	
	/// <summary>
	/// Rebuilds the lessonid-to-store lookup from visible items on sale. Rows with Lessonid 0 or
	/// less are skipped, and the first row per lesson wins.
	/// </summary>
	public void processStore(){
		EkInitManager.Instance.BookStoreDictionary.Clear();
		string condition = "where visible = 0 And salestatus = 0";
		EvroRo.ek_system_store[] stores = EkInitManager.Instance.selectData_ek_system_store(condition);
		if(stores!=null){
			for(int i =0; i<stores.Length;i++){
				EvroRo.ek_system_store st = stores[i];
				if (st.Lessonid>0) {
					if(!EkInitManager.Instance.BookStoreDictionary.ContainsKey(st.Lessonid.ToString())){
						EkInitManager.Instance.BookStoreDictionary.Add(st.Lessonid.ToString(),st);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// A sync is offered only when the recorded cloud database name differs from the activity's.
	/// Example: Dbname "a" and Clouddb "b" download BaseServerDownloadCloudUrl/b.sqlite into
	/// persistentDataPath/b.sqlite.
	/// </summary>
	public void processCloudDB(){
		Debug.Log("processCloudDB:"+EkInitManager.Instance.UserCloudLog.Dbname+"="+EkInitManager.Instance.UserActivity.Clouddb);
		if(EkInitManager.Instance.UserCloudLog.Dbname.CompareTo(EkInitManager.Instance.UserActivity.Clouddb)!=0){
			String path = EkInitManager.Instance.UserActivity.Clouddb+".sqlite";
			String url = EkInitManager.Instance.BaseServerDownloadCloudUrl+"/"+path;
			string downloadpath = Application.persistentDataPath+"/"+EkInitManager.Instance.UserActivity.Clouddb+".sqlite";
			LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
			loadingJobData.dialogType = DialogType.Download;
			loadingJobData.PutExtra("message","同步云学习记录");
			loadingJobData.PutExtra("download",url);
			List<System.Object> list = new List<System.Object>();
			// isyes comes from the download dialog. On yes, the downloaded file replaces
			// clouddb.sqlite and the cloud log records the new name with Updatedb 0.
			EkDialogBox1.ButtonDelegate mButtonDelegate = delegate (bool isyes) {
				LoadingJobData lJobData = new LoadingJobData(string.Empty);
				lJobData.PutExtra("message", "请稍等...");
				lJobData.finishedDelegate = delegate (List<System.Object> obj, LoadingJobController job) {
					string message = "云同步完成！";
					if (isyes) {
						string clouddbpath = Application.persistentDataPath+"/clouddb.sqlite";
						// File.Move throws when the target exists, so the old clouddb.sqlite is
						// deleted first. File.Delete does not throw for a missing file.
						File.Delete(clouddbpath);
						File.Move(downloadpath,clouddbpath);
						EkInitManager.Instance.resetCloudDB();
						EkInitManager.Instance.UserCloudLog.Dbname=EkInitManager.Instance.UserActivity.Clouddb;
						EkInitManager.Instance.UserCloudLog.Updatedb=0;
						EkInitManager.Instance.updateData_ek_cloud_log(EkInitManager.Instance.UserCloudLog);
						refreshStudyLessons();
					}else{
						message = "云同步失败！";
					}
					SceneManager.Instance.Close(null);
					LoadingJobData ldata=new LoadingJobData(string.Empty);
					ldata.dialogType=DialogType.FadeInOrOut;
					ldata.PutExtra("message", message);
					// The purchase prompt runs only after the result message, so the dialogs do
					// not overlap.
					SceneManager.Instance.LoadingJob(ldata,null,delegate(SSceneController value) {
						processBindUserPurchase();
					});
				};
				SceneManager.Instance.LoadingJob(lJobData);
			};
			list.Add(mButtonDelegate);
			loadingJobData.PutExtra("delegate",list);
			SceneManager.Instance.LoadingJob(loadingJobData);
		}else{
			processBindUserPurchase();
		}
		// These two lines run immediately on both branches, before any sync dialog is answered.
		EkInitManager.Instance.isLoginOrRegister = false;
		refreshStudyLessons();
	}

	/// <summary>
	/// Reads the stored user's lessons again into the home list.
	/// </summary>
	private void refreshStudyLessons(){
		EkInitManager.Instance.getUserStudyLesssons();
		EkHomeDataSourceMgr1.Get.DoRefreshDataSource();
		EkHomeDataSourceMgr1.Get.gameObject.GetComponent<EkHomeScrollView1>().refreshListView();
	}
	
	/// <summary>
	/// Skips mission type 1. Type 0 gives one row per day: rows from other dates are hidden
	/// (Visible = 1), and today's row is inserted if absent. Type 2 gives one row ever. Other types
	/// are left alone. Userid comes from Register, defaulting to "0".
	/// </summary>
	private void processAssignment(){
		string whereclause = "where missiontype != 1 ORDER BY assignmentid ASC";
		EvroRo.ek_system_assignment[] systemasss = EkInitManager.Instance.selectData_ek_system_assignment(whereclause);
		if(systemasss!=null){
			for(int i = 0 ; i < systemasss.Length ; i++){
				EvroRo.ek_system_assignment systemass = systemasss[i];
				if(systemass.Missiontype == 0){
					String formatcd = ElroLin.EkLessonExtraConstant.formatDate2();
					String clause = "where userid = "+ ElroLin.Register.GetString("userid", "0")+ " And assignmentid = "+systemass.Assignmentid+" And setdate != "+formatcd + " And visible = 0";
					EvroRo.ek_user_assignment[] usersdels = EkInitManager.Instance.selectData_ek_user_assignment(clause);
					String clause2 = "where userid = "+ ElroLin.Register.GetString("userid", "0")+ " And assignmentid = "+systemass.Assignmentid + " And setdate = " + formatcd;
					EvroRo.ek_user_assignment[] usersdata = EkInitManager.Instance.selectData_ek_user_assignment(clause2);
					// A null result counts as no rows, both for old days to hide and for today's
					// row.
					if(usersdels!=null){
						for (int j = 0; j < usersdels.Length; j++) {
							EvroRo.ek_user_assignment user = usersdels[j];
							user.Visible = 1;
							EkInitManager.Instance.updateData_ek_user_assignment(user);
						}
					}
					if(usersdata==null){
						Debug.Log("userassignments22 here:"+formatcd);
						EvroRo.ek_user_assignment userAssignment=new EvroRo.ek_user_assignment();
						userAssignment.Assignmentid = systemass.Assignmentid;
						userAssignment.Userid = int.Parse(ElroLin.Register.GetString ("userid","0"));
						userAssignment.Title = systemass.Title;
						userAssignment.Detail = systemass.Detail;
						userAssignment.Missiontype = systemass.Missiontype;
						userAssignment.Rewardtype = systemass.Rewardtype;
						userAssignment.Content1 = systemass.Content1;
						userAssignment.Content2 = systemass.Content2;
						userAssignment.Setdate = formatcd;
						userAssignment.Status = 0;
						userAssignment.Awardstatus = 0;
						// Clientdate records the creation time as DateTime ticks in text form.
						userAssignment.Clientdate = System.DateTime.Now.Ticks.ToString();
						EkInitManager.Instance.inseartData_ek_user_assignment(userAssignment);
					}
				}else if(systemass.Missiontype == 2){
					String clause = "where userid = "+ ElroLin.Register.GetString("userid", "0")+ " And assignmentid = "+systemass.Assignmentid;
					EvroRo.ek_user_assignment[] usersdata = EkInitManager.Instance.selectData_ek_user_assignment(clause);
					if(usersdata==null){
						EvroRo.ek_user_assignment userAssignment=new EvroRo.ek_user_assignment();
						userAssignment.Assignmentid = systemass.Assignmentid;
						userAssignment.Userid = int.Parse(ElroLin.Register.GetString ("userid","0"));
						userAssignment.Title = systemass.Title;
						userAssignment.Detail = systemass.Detail;
						userAssignment.Missiontype = systemass.Missiontype;
						userAssignment.Rewardtype = systemass.Rewardtype;
						userAssignment.Content1 = systemass.Content1;
						userAssignment.Content2 = systemass.Content2;
						userAssignment.Setdate = string.Empty;
						userAssignment.Status = 0;
						userAssignment.Awardstatus = 0;
						userAssignment.Clientdate = System.DateTime.Now.Ticks.ToString();
						EkInitManager.Instance.inseartData_ek_user_assignment(userAssignment);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// If the stored oldversion differs from AppVersion, updateAPP runs. Only the first visible
	/// ek_app_update row is used.
	/// </summary>
	private void processForceUpdateAppVersion(){
		int oldversion = int.Parse(ElroLin.Register.GetString ("oldversion", "0"));
        int version = int.Parse(EkInitManager.Instance.AppVersion);
		if(oldversion != version){
			EkInitManager.Instance.updateAPP(EkInitManager.Instance.AppVersion);
		}

		string where = "WHERE visible = 0";
		EvroRo.ek_app_update[] updates = EkInitManager.Instance.selectData_ek_app_update(where);
		if(updates != null){
			EvroRo.ek_app_update update = updates[0];
			// Read again from Register after the updateAPP call, so any value that call stored
			// applies here.
			oldversion = int.Parse(ElroLin.Register.GetString ("oldversion", "0"));
            int serverVersion = int.Parse(update.Appversion);
			bool isupdate = false;
			if(oldversion < serverVersion){
				// A newer server version prompts when none was shown yet, or when at least 7 days
				// have passed. Promptdate stores ticks and is saved on each prompt.
				if(String.IsNullOrEmpty(update.Promptdate)){
					isupdate = true;
					update.Promptdate = DateTime.Now.Ticks.ToString();
					EkInitManager.Instance.updateData_ek_app_update(update);
				}else{
					DateTime oldTime = new DateTime(long.Parse(update.Promptdate));
					TimeSpan ts = DateTime.Now - oldTime;
					if(ts.TotalDays >= 7){
						Debug.Log("processForceUpdateAppVersion 2");
						update.Promptdate = DateTime.Now.Ticks.ToString();
						isupdate = true;
						EkInitManager.Instance.updateData_ek_app_update(update);
					}
				}
			}
			// Forcetype 1 forces on an odd oldversion, 2 on an even one, 3 always. Example:
			// Forcetype 1 with oldversion 7 hides the close button and shows the window even
			// outside the 7-day limit.
			bool isclose = true;
			if(update.Forcetype == 1 && oldversion%2!=0){
				isclose  = false;
			}
			if(update.Forcetype == 2 && oldversion%2==0){
				isclose  = false;
			}
			if(update.Forcetype == 3){
				isclose  = false;
			}
			EkMask mask = this.gameObject.GetComponent<EkMask>();
			EkPlayModelItem playModelItem =  mask.promptWindow.GetComponent<EkPlayModelItem>();
			playModelItem.promptCloseButton.gameObject.SetActive(true);
			playModelItem.promptContentText.text=update.Info;
			// The content box only grows, to the text's preferred height plus 20, and never
			// shrinks.
			float newheight = playModelItem.promptContentText.preferredHeight+20;
			Vector2 size = playModelItem.promptContentRect.sizeDelta;
			if(size.y < newheight){
				size.y = newheight;
				playModelItem.promptContentRect.sizeDelta = size;
			}
			if(!isclose){
				isupdate = true;
				playModelItem.promptCloseButton.gameObject.SetActive(false);
			}
			if(isupdate){
				Debug.Log("processForceUpdateAppVersion3");
				GAui gaui=mask.promptWindow.GetComponent<GAui>();
				// Once the window has moved in, the mask image is enabled behind it.
				gaui.AnimDone = delegate() {
					Image mi = mask.mask.GetComponent<Image>();
					mi.enabled = true;
				};
				gaui.Reset();
				gaui.MoveIn();
			}
		}
	}
	/// <summary>
	/// issubscribe is read before the purchase branch. The unbound-plan prompt shows at most once
	/// per formatDate2 day. Its same-day return also skips the version check at the end.
	/// </summary>
	private void processBindUserPurchase(){
		bool issubscribe = EkInitManager.Instance.checkUserSubscribeDate();
		if(!EkInitManager.Instance.checkUserPurchase()){
			// "0" means never prompted: today's date is stored and the prompt shows.
			if(ElroLin.Register.GetString ("bindingpurchase", "0")=="0"){
				ElroLin.Register.SetString ("bindingpurchase", ElroLin.EkLessonExtraConstant.formatDate2());
			}else{
				String formatcd = ElroLin.EkLessonExtraConstant.formatDate2();
				if(ElroLin.Register.GetString ("bindingpurchase","0").CompareTo(formatcd)==0){
					return;
				}
				ElroLin.Register.SetString ("bindingpurchase", ElroLin.EkLessonExtraConstant.formatDate2());
			}
			LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
			loadingJobData.shieldAlpha = 0.3f; 
			loadingJobData.dialogType = DialogType.YesAndDo;
			loadingJobData.PutExtra("message", "订阅的学习计划还未绑定课程，赶紧去绑定课程，解锁更多学习技能吧！！");
			loadingJobData.PutExtra("buttonmessage","去绑定");
			List<System.Object> list = new List<System.Object>();
			// The button's bool is ignored. It opens OwnScene as a popup with type "subscribe".
			EkDialogBox1.ButtonDelegate mButtonDelegate =(bool a) => {
				LoadingJobData loadingJobData2 = new LoadingJobData(string.Empty);
				loadingJobData2.PutExtra("message", string.Empty);
				loadingJobData2.finishedDelegate = delegate (List<System.Object> obj, LoadingJobController job) {
					job.PutExtra("type", "subscribe");
					job.nextSceneName = "OwnScene";
					job.LoadAssetBundle(null);
				};
				loadingJobData2.nextScenePopUp = true;
				SceneManager.Instance.LoadingJob(loadingJobData2);
			};
			list.Add(mButtonDelegate);
			loadingJobData.PutExtra("delegate",list);
			SceneManager.Instance.LoadingJob(loadingJobData);
		}else if(issubscribe){
			LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
			loadingJobData.dialogType = DialogType.Yes;
			loadingJobData.PutExtra("title","温馨提示"); 
			loadingJobData.PutExtra("message", "您订阅的学习计划即将到期！请及时续期以免影响您的学习哟！");
			SceneManager.Instance.LoadingJob(loadingJobData);
		}
		processForceUpdateAppVersion();
	}
}
