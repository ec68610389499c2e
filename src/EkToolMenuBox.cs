/*
 * Shows a grid of tool entries for one tool item, marks each entry as locked or out of date
 * against the user's resource versions, and on a click walks it through a version check, an
 * optional asset bundle download, saving and unpacking its databases, and finally opening the
 * tool. The download and unpack steps run through callbacks that chain into one another and share
 * lessonDownloader, aStatus, assetBundles, fileList, index and currentSelectObject, so each step
 * reads what the step before it left there. A click or lock press must set currentSelectObject
 * before processDB, checkSqlite, processFileDone or showTool run, since all of them read it.
 * Hiding the menu first posts pending search records to the server, then slides the menu out and
 * calls FinishDone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ElroLin;
using EvroRo;
using CydeLin;

public class EkToolMenuBox : MonoBehaviour {

	#region Client
	public delegate void FinishDelegate ();
	#endregion

	/// <summary>
	/// Called once the menu has finished sliding out in MoveOut; the scene controller sets it to
	/// close the scene.
	/// </summary>
	private FinishDelegate mFinishDone;

	public FinishDelegate FinishDone {
		get {
			return mFinishDone;
		}
		set {
			mFinishDone = value;
		}
	}

	#region Variables  
	/// <summary>
	/// The panel that Start shows and that MoveIn and MoveOut animate.
	/// </summary>
	[SerializeField] private GameObject menuBox;
    public GameObject contentbox;
    public GameObject mask;
    public GameObject promptDownload;
    public GameObject contentDetail;
    /// <summary>
    /// Its height is grown in processDetail to fit the rows of entries.
    /// </summary>
    public RectTransform contentRect;
	public GameObject itembox;
    public ItemData itemdata;
    public Text titleText;
    /// <summary>
    /// The entry last clicked. It is cleared when processDetail rebuilds the list and is read by
    /// each later step of the open flow.
    /// </summary>
    public GameObject currentSelectObject;
    /// <summary>
    /// Replaced once for the index check and again for the bundle download. Update polls it for
    /// progress while aStatus is Start.
    /// </summary>
    private AssetBundleInitialMultipleDownloader lessonDownloader;
    /// <summary>
    /// Set only by CallbackUpdateDownloader, so the progress display follows the bundle download
    /// and not the index check.
    /// </summary>
    private AssetBundleInitalStatus aStatus;
    /// <summary>
    /// Position in fileList of the database currently being saved and unpacked.
    /// </summary>
    protected int index;

    private EkFileSaveAndZip fileSaveAndZiper;
    private FileSaveZipStatus fileStatus;
    /// <summary>
    /// Bundles that checkSqlite found missing. It is cleared and rebuilt on each processDB.
    /// </summary>
    private List<AssetBundleData> assetBundles = new List<AssetBundleData>();
    /// <summary>
    /// TextAssets that the loading job returned for those bundles.
    /// </summary>
    private List<object> fileList = new List<object>();
    #endregion

    #region MonoBehaviour functions
    void Awake()
    {
		// Runs before Start, so the bottom offset is already set when the menu is shown.
		processScreen ();
	}

	// Use this for initialization
	void Start ()
	{
		Debug.Log("EkSetAboutBox Start");
        menuBox.SetActive(true);
    }
	#endregion

	#region EkSetUserInfoMenuBox functions
	/// <summary>
	/// Raises the bottom edge of the content area by the ad height that EkInitManager reports, so
	/// the list sits above the ad.
	/// </summary>
	public void processScreen()
	{
        RectTransform rect = contentbox.GetComponent<RectTransform>();
		Vector2 offsetMin = rect.offsetMin;
		offsetMin.y = EkInitManager.Instance.getAdHeight();
		rect.offsetMin = offsetMin;
	}
    
    /// <summary>
    /// Builds one entry per lesson in itemdata.mLesson under contentDetail. Each entry's icon name
    /// is the lesson image without .png, or the tool's own image when the lesson has none. An entry
    /// with no user resource version gets the lock box. An entry that has both versions is flagged
    /// for update when any one of major, minor or bundle version is lower for the user.
    /// </summary>
    public void processDetail(List<object> objs)
    {
        // Any earlier selection is dropped as the list is rebuilt.
        currentSelectObject = null;
        mask.SetActive(true);
        List<ek_system_lesson> lessons = itemdata.mLesson as List<ek_system_lesson>;
        List<ek_user_resource_version> userResources = itemdata.mUserResourceVersion as List<ek_user_resource_version>;
        List<ek_system_resource_version> resourceVersions = itemdata.mSystemResourceVersion as List<ek_system_resource_version>;
        ek_system_tool tool = itemdata.mData as ek_system_tool;
        titleText.text = tool.Title;
        string iicoName = tool.Image.Replace(".png", string.Empty);
        for (int i = 0; i < lessons.Count; i++)
        {
            ek_system_lesson iLesson = lessons[i];
            GameObject temp = Instantiate(itembox);
            // With worldPositionStays set to false, the entry keeps its local position, scale and
            // rotation relative to the new parent.
            temp.transform.SetParent(contentDetail.transform, false);
            EkSetItemBox item = temp.GetComponent<EkSetItemBox>();
            item.isUpdate = false;
            item.mLesson = iLesson;
            if (!string.IsNullOrEmpty(iLesson.Image))
            {
                string ico = iLesson.Image.Replace(".png", string.Empty);
                item.itemIco.name = ico;
            }
            else
            {
                item.itemIco.name = iicoName;
            }
            item.itemText.text = iLesson.Title;
            Button itembt = temp.GetComponent<Button>();
            Button itemBtnLock = item.lockButton.GetComponent<Button>();
            // The closure captures temp, which is declared inside the loop, so each listener
            // receives its own entry.
            itembt.onClick.AddListener(()=>
            {
                itemButtonClick(temp);
            });
            // Hidden by default. It is shown again below only when the user has no resource
            // version for this lesson.
            item.lockbox.SetActive(false);
            ek_user_resource_version userResourceVersion = userResources.Find(x => x.Lessonid == iLesson.Lessonid);
            ek_system_resource_version currentVersion = resourceVersions.Find(x => x.Lessonid == iLesson.Lessonid);
             // A lesson the user has never downloaded stays locked. One with a user version but no
             // system version is left unflagged.
             if (userResourceVersion == null)
             {
                 item.lockbox.SetActive(true);
             }
             else if (userResourceVersion != null && currentVersion != null)
             {
                // int.Parse throws if any version string is not numeric.
                int rsMajor = int.Parse(currentVersion.Resourcemajor);
                int rsMinor = int.Parse(currentVersion.Resourceminor);
                int rsBundle = int.Parse(currentVersion.Bundleversion);
                int userMajor = int.Parse(userResourceVersion.Resourcemajor);
                int userMinor = int.Parse(userResourceVersion.Resourceminor);
                int userBundle = int.Parse(userResourceVersion.Bundleversion);
                // Each part is compared on its own. For example, user 1.0.3 against current 1.0.4
                // gives userBundle 3 < 4, so the entry is flagged.
                if (userMajor < rsMajor || userMinor < rsMinor || userBundle < rsBundle)
                {
                    item.isUpdate = true;
                }
             }
             itemBtnLock.onClick.AddListener(()=>
             {
                 lockButtonClick(temp);
             });
        }
        // Runs after the loop, once every entry is a child of contentDetail.
        EkInitManager.Instance.SetUI2DSpriteValue(contentDetail, objs);
        // Four entries per row, rounded up. For example, 5 lessons give 1 + 1 = 2 rows and a
        // height of 40 + 2*211 + 1*50 + 40 = 552.
        int rows = (lessons.Count / 4);
        int extraRow = lessons.Count % 4 == 0 ? 0 : 1;
        rows = rows + extraRow;
        float height = 40 + (rows * 211) + ((rows-1) * 50);
        height += 40;
        Vector2 size = contentRect.sizeDelta;
        // The content only ever grows here. A shorter list leaves the larger height in place.
        if (size.y < height)
        {
            size.y = height;
            contentRect.sizeDelta = size;
        }
    }

    /// <summary>
    /// Returns true when the lesson's required version is not above the app's lesson version; for
    /// example, lesson "3" with app "5" gives true. Both strings go through int.Parse, which throws
    /// if either one is not numeric.
    /// </summary>
    public bool checkToolVersion(ek_system_lesson toollesson)
    {
        int selectLsVersion = int.Parse(toollesson.Version);
        int currentAppLsVersion = int.Parse(EkInitManager.Instance.AppLessonVersion);
        if (selectLsVersion <= currentAppLsVersion)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Plays the click sound and records the entry, then takes one of three paths. If the lesson
    /// needs a newer app, a dialog offers the app update. If the entry is flagged for update, a
    /// two-choice dialog appears. Otherwise the tool opens straight through processDB.
    /// </summary>
    public void itemButtonClick(GameObject sender)
    {
        EkLessonManager.Instance.playAudio("subclick");
        currentSelectObject = sender;
        EkSetItemBox item = sender.GetComponent<EkSetItemBox>();
        ek_system_lesson lesson = item.mLesson as ek_system_lesson;
        if (!checkToolVersion(lesson))
        {
            string message = "亲,<color=#FF6666>" + lesson.Title + "</color>需要更高版本的APP才能学习！\n<color=#FF6666>注:请先进行云同步再更新版本，以免学习记录丢失！</color>";
            LoadingJobData loadingJobData2 = new LoadingJobData(string.Empty);
            loadingJobData2.shieldAlpha = 0.3f;
            loadingJobData2.dialogType = DialogType.YesOrNo;
            loadingJobData2.PutExtra("title", "温馨提示");
            loadingJobData2.PutExtra("message", message);
            loadingJobData2.PutExtra("button1message", "<b>去更新</b>");
            loadingJobData2.PutExtra("button0message", "取消");

            List<object> delegates = new List<object>();
            // The dialog receives its callbacks as a list under the "delegate" extra. This one
            // calls the window button handler of the EkMask on EkHomeDataSourceMgr1.
            EkDialogBox1.ButtonDelegate yesDelegate1 = delegate (bool yes)
            {
                EkMask mask = EkHomeDataSourceMgr1.Get.GetComponent<EkMask>();
                mask.windowButtonClick();
            };
            
            delegates.Add(yesDelegate1);
            
            loadingJobData2.PutExtra("delegate", delegates);
            
            SceneManager.Instance.LoadingJob(loadingJobData2, null, null);
            // Returns here, so a lesson that needs a newer app never reaches the download or open
            // steps.
            return;
        }
        if (item.isUpdate)
        {
            string message = "亲，<color=#FF6666>" + lesson.Title + "</color>工具资源已更新，去下载最新版本哦！";
            LoadingJobData loadingJobData2 = new LoadingJobData(string.Empty);
            loadingJobData2.shieldAlpha = 0.3f;
            loadingJobData2.dialogType = DialogType.SelectTwo;
            loadingJobData2.PutExtra("title", "温馨提示");
            loadingJobData2.PutExtra("message", message);
            loadingJobData2.PutExtra("button1message", "<b>去更新</b>");
            loadingJobData2.PutExtra("button0message", "查字典");

            List<object> delegates = new List<object>();
            // The first callback opens the tool with whatever data is already on disk. The second
            // shows the download prompt and starts the bundle check.
            EkDialogBox1.ButtonDelegate yesDelegate1 = delegate (bool yes)
            {
                processDB();
            };
            EkDialogBox1.ButtonDelegate noDelegate1 = delegate (bool no)
            {
                Image maskImage = mask.GetComponent<Image>();
                maskImage.enabled = true;
                EkPlayModelItem promptItem = promptDownload.GetComponent<EkPlayModelItem>();
                promptItem.promptTitleText.text = "正在检测课程更新资源...";
                GAui gAunim = promptDownload.GetComponent<GAui>();
                // processAssetBundle is attached to the prompt's AnimDone before MoveIn starts the
                // slide-in.
                gAunim.AnimDone = delegate () {
                    processAssetBundle(lesson);
                };
                gAunim.MoveIn();
            };

            delegates.Add(yesDelegate1);
            delegates.Add(noDelegate1);
            
            loadingJobData2.PutExtra("delegate", delegates);
            
            SceneManager.Instance.LoadingJob(loadingJobData2, null, null);
        }
        else
        {
            processDB();
        }
    }

    /// <summary>
    /// Stores the selected lesson back into itemdata.mLesson, which showSearchEnLanguageWord reads.
    /// Only lesson id 2000001 opens anything; 2000002 and any other id do nothing.
    /// </summary>
    public void showTool()
    {
        EkSetItemBox item = currentSelectObject.GetComponent<EkSetItemBox>();
        ek_system_lesson lesson = item.mLesson as ek_system_lesson;
        itemdata.mLesson = lesson;
        switch (lesson.Lessonid)
        {
        case 2000001:
            {
                showSearchEnLanguageWord();
            }
            break;
        case 2000002:
            break;
        }
    }

    /// <summary>
    /// Hides the banner and hands itemdata to both the search and the history managers. It then
    /// opens the lesson's Sqlite1 database with its password and registers that query, and only
    /// after that does the search box refresh its history and show itself.
    /// </summary>
    public void showSearchEnLanguageWord()
    {
        EkInitManager.Instance.hiddenGoogleBanner();
        EkToolSearchDataSourceMgr.Get.currentData = itemdata;
        EkToolHistoryDataSourceMgr.Get.currentData = itemdata;
        ek_system_lesson lesson = itemdata.mLesson as ek_system_lesson;
        Query aQuery_book = new Query(lesson.Sqlite1, EkLessonSqlitePassword.getLessonSqlitePassword(lesson.Sqlite1));
        EkToolSearchDataSourceMgr.Get.currentQuery = aQuery_book;
        aQuery_book.OpenDB();
        EkToolSearchBox searchBox = gameObject.GetComponent<EkToolSearchBox>();
        searchBox.itemData = itemdata;
        searchBox.refreshHistorySearch();
        searchBox.showSearchBox();
    }
    
    /// <summary>
    /// For a locked entry, asks whether to download the lesson. On the confirm callback the prompt
    /// slides in, and the bundle check starts through AnimDone.
    /// </summary>
    public void lockButtonClick(GameObject sender)
    {
        currentSelectObject = sender;
        EkSetItemBox item = sender.GetComponent<EkSetItemBox>();
        ek_system_lesson lesson = item.mLesson as ek_system_lesson;
        string message = "亲，要下载<color=#FF6666>"+lesson.Title+"</color>吗？";
        LoadingJobData loadingJobData1 = new LoadingJobData(string.Empty);
        loadingJobData1.shieldAlpha = 0.3f;
        loadingJobData1.dialogType = DialogType.YesOrNo;
        loadingJobData1.PutExtra("title", "温馨提示");
        loadingJobData1.PutExtra("message", message);
        loadingJobData1.PutExtra("button1message", "<b>确定</b>");
        loadingJobData1.PutExtra("button0message", "取消");
        
        List<object> delegates = new List<object>();
        EkDialogBox1.ButtonDelegate yesDelegate1 = delegate (bool yes)
        {
            Image maskImage = mask.GetComponent<Image>();
            maskImage.enabled = true;
            EkPlayModelItem promptItem = promptDownload.GetComponent<EkPlayModelItem>();
            promptItem.promptTitleText.text = "正在检测课程资源...";
            GAui gAunim = promptDownload.GetComponent<GAui>();
            gAunim.AnimDone = delegate () {
                processAssetBundle(lesson);
            };
            gAunim.MoveIn();
        };
        delegates.Add(yesDelegate1);
        loadingJobData1.PutExtra("delegate", delegates);
        SceneManager.Instance.LoadingJob(loadingJobData1, null, null);
    }

    /// <summary>
    /// Builds the resource index URL from five parts: the base data URL, a SHA1 key of the inner
    /// building version plus a fixed suffix, "book", the lesson's asset bundle name, and
    /// "resource". It passes json to Http.CreateURL and sends the result to
    /// CallbackCheckBundleDownloader.
    /// </summary>
    public void processAssetBundle(ek_system_lesson lesson)
    {
        // The shared counters are cleared on each call, so counts from an earlier lesson do not
        // carry over.
        EkInitManager.Instance.downloadAssetBundleIndex = 0;
        EkInitManager.Instance.bookUpdateList.Clear();
        EkInitManager.Instance.downloadAssetBundleCount = 0;
        string internalKey = Encrypt.SHA1Key(EkInitManager.Instance.InnerBuildingVersion + "SALT_PLACEHOLDER");
        List<string> urlParts = new List<string>();
        urlParts.Add(EkInitManager.Instance.BaseDataUrl);
        urlParts.Add(internalKey);
        urlParts.Add("book");
        urlParts.Add(lesson.Assetbundle);
        urlParts.Add("resource");
        string url = Http.CreateURL(urlParts, "json", null);
        lessonDownloader = new AssetBundleInitialMultipleDownloader(url,string.Empty,"unity3d", lesson);
        lessonDownloader.aEvent = CallbackCheckBundleDownloader;
        lessonDownloader.Download();
    }
    
    
    
    /// <summary>
    /// Handles the result of the index check. Errors and timeouts show a message, slide the prompt
    /// out and hide the mask image. On Over, the lesson's download item, if there is one, is queued
    /// with its bundle count added, and then processDownloadLessonResource runs.
    /// </summary>
    void CallbackCheckBundleDownloader(AssetBundleInitalStatus initStatus)
    {
        EkPlayModelItem item = promptDownload.GetComponent<EkPlayModelItem>();
        if (initStatus == AssetBundleInitalStatus.HttpError)
        {
            item.promptTitleText.text = "下载资源失败";
            GAui gAunim = promptDownload.GetComponent<GAui>();
            gAunim.AnimDone = delegate () {
                Image maskImage = mask.GetComponent<Image>();
                maskImage.enabled = false;
            };
            gAunim.MoveOut();
        }
        else if (initStatus == AssetBundleInitalStatus.HttpTimeover)
        {
            item.promptTitleText.text = "连接服务器超时";
            GAui gAunim = promptDownload.GetComponent<GAui>();
            gAunim.AnimDone = delegate () {
                Image maskImage = mask.GetComponent<Image>();
                maskImage.enabled = false;
            };
            gAunim.MoveOut();
        }
        else if (initStatus == AssetBundleInitalStatus.Over)
        {
            // A null item means nothing is queued, so processDownloadLessonResource just closes
            // the prompt.
            if (lessonDownloader.bookDownloadItemData != null)
            {
                EkInitManager.Instance.bookUpdateList.Add (lessonDownloader.bookDownloadItemData);
                EkInitManager.Instance.downloadAssetBundleCount += lessonDownloader.bookDownloadItemData.mAssetBuntleCount;
            }

            processDownloadLessonResource();
        }
    }

    /// <summary>
    /// Downloads only the first queued item, shows the progress area, and sends the result to
    /// CallbackUpdateDownloader.
    /// </summary>
    void processDownloadLessonResource()
    {
        EkPlayModelItem item = promptDownload.GetComponent<EkPlayModelItem>();
        if (EkInitManager.Instance.bookUpdateList.Count > 0)
        {
            item.promptDownload.SetActive(true);
            ItemData currentbookItemData = EkInitManager.Instance.bookUpdateList [0];
            lessonDownloader = null;
            lessonDownloader = new AssetBundleInitialMultipleDownloader(currentbookItemData);
            lessonDownloader.aEvent = CallbackUpdateDownloader;
            lessonDownloader.DownloadData();
        }
        else 
        {
            GAui gAunim = promptDownload.GetComponent<GAui>();
            gAunim.AnimDone = delegate () {
                Image maskImage = mask.GetComponent<Image>();
                maskImage.enabled = false;
            };
            gAunim.MoveOut();
        }
    }
    
    /// <summary>
    /// Records the status so Update can show progress. Start needs nothing here because Update
    /// polls the downloader, and Over moves on to unpacking.
    /// </summary>
    void CallbackUpdateDownloader(AssetBundleInitalStatus initStatus)
    {
        EkPlayModelItem item = promptDownload.GetComponent<EkPlayModelItem>();
        aStatus = initStatus;
        if (initStatus == AssetBundleInitalStatus.HttpError)
        {
            item.promptStatusText.text = "下载资源失败";
            GAui gAunim = promptDownload.GetComponent<GAui>();
            gAunim.AnimDone = delegate () {
                Image maskImage = mask.GetComponent<Image>();
                maskImage.enabled = false;
            };
            gAunim.MoveOut();
        }
        else if (initStatus == AssetBundleInitalStatus.HttpTimeover)
        {
            item.promptStatusText.text = "连接服务器超时";
            GAui gAunim = promptDownload.GetComponent<GAui>();
            gAunim.AnimDone = delegate () {
                Image maskImage = mask.GetComponent<Image>();
                maskImage.enabled = false;
            };
            gAunim.MoveOut();
        }
        else if (initStatus == AssetBundleInitalStatus.Start)
        {
            
        }
        else if (initStatus == AssetBundleInitalStatus.Over)
        {
            checkoutDownloadResource();
        }
    }

    /// <summary>
    /// Clearing the downloader also stops Update's polling. The prompt then switches to the
    /// unpacking message.
    /// </summary>
    void checkoutDownloadResource()
    {
        lessonDownloader = null;
        EkPlayModelItem item = promptDownload.GetComponent<EkPlayModelItem>();
        item.promptTitleText.text = "正在解压缩资源...";
        item.promptDownload.SetActive(false);
        // The entry now has the newest resources, and their databases replace any older copy.
        currentSelectObject.GetComponent<EkSetItemBox>().isUpdate = false;
        processDB(true);
    }
    
    /// <summary>
    /// Collects databases missing on disk (all of them right after a download) and either opens
    /// the tool at once or loads them as TextAssets, then saves and unpacks each before opening.
    /// </summary>
    public void processDB(bool downloaded = false)
    {
        Debug.Log("data4");
        // currentSelectObject must already be set; both click handlers set it first.
        EkSetItemBox item = currentSelectObject.GetComponent<EkSetItemBox>();
        ek_system_lesson lesson = item.mLesson as ek_system_lesson;
        assetBundles.Clear();
        fileList.Clear();
        checkSqlite(downloaded);
        // When nothing is missing, the tool opens at once. If the prompt had slid in, the tool
        // opens only after the prompt slides out.
        if (assetBundles.Count > 0)
        {
            
        }
        else
        {
            item.lockbox.SetActive(false);
            GAui gAunim = promptDownload.GetComponent<GAui>();
            if (gAunim.m_MoveIn.Done)
            {
                gAunim.AnimDone = delegate () {
                    Image maskImage = mask.GetComponent<Image>();
                    maskImage.enabled = false;
                    showTool();
                };
                gAunim.MoveOut();
            }
            else
            {
                showTool();
            }
            return;
        }
        // Loads the TextAssets of the missing bundles through a loading job. A non-empty result is
        // saved and unpacked one entry at a time, and an empty one goes straight to
        // processFileDone.
        LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
        loadingJobData.PutExtra("message", "请稍等...");
        if (assetBundles.Count > 0)
        {
            loadingJobData.assetBundles = assetBundles;
        }
        loadingJobData.finishedDelegate = delegate (List<object> obj, LoadingJobController job) {
            if (obj.Count > 0)
            {
                fileList.AddRange(obj);
                processFileData();
            }
            else
            {
                processFileDone();
            }
        };
        SceneManager.Instance.LoadingJob(loadingJobData, null, null);
    }
    
    /// <summary>
    /// Looks up the lesson together with its base and related lessons, skipping any id of 0. For
    /// example, Lessonid 2000001 with Baselessonid 0 and Relativelessonid 5 gives "where lessonid
    /// in (2000001,5)". For each row, the database name without .sqlite is used for its path under
    /// persistentDataPath and as the TextAsset to load from its bundle.
    /// </summary>
    void checkSqlite(bool downloaded)
    {
        EkSetItemBox item = currentSelectObject.GetComponent<EkSetItemBox>();
        ek_system_lesson lesson = item.mLesson as ek_system_lesson;
        string sqlResult;
        sqlResult = lesson.Lessonid.ToString();
        if (lesson.Baselessonid != 0)
        {
            sqlResult = sqlResult + "," + lesson.Baselessonid.ToString();
        }
        if (lesson.Relativelessonid != 0)
        {
            sqlResult = sqlResult + "," + lesson.Relativelessonid.ToString();
        }
        string condition = "where lessonid in ("+sqlResult+")";
        ek_system_lesson[] lessons = EkInitManager.Instance.selectData_ek_system_lesson(condition);
        // A null result adds no bundles, so processDB opens the tool directly.
        if (lessons != null) {
            for (int i = 0; i < lessons.Length; i++) {    
                ek_system_lesson ilesson = lessons [i];
                string sqliteName = ilesson.Sqlite1.Replace (".sqlite", string.Empty);
                string sqlitedbpath = Application.persistentDataPath + "/" + sqliteName + ".sqlite";
                string zippath = Application.persistentDataPath + "/" + sqliteName + ".zip";
                // A leftover zip is deleted either way; an existing database file means its bundle
                // is not fetched again, unless a download has just brought a newer one.
                if (System.IO.File.Exists(zippath))
                {
                    System.IO.File.Delete(zippath);
                }
                if (System.IO.File.Exists (sqlitedbpath) && !downloaded) {
                    continue;
                }
                AssetBundleData newAssetBundle = new AssetBundleData(ilesson.Assetbundle);
                newAssetBundle.objName = sqliteName;
                newAssetBundle.type = typeof(TextAsset);
                assetBundles.Add(newAssetBundle);
            }
        }
    }
    
    /// <summary>
    /// Starts the save-and-unpack chain at index 0. An empty list finishes at once.
    /// </summary>
    public void processFileData()
    {
        if (fileList.Count > 0)
        {
            index = 0;
            processFileNext();
        }
        else
        {
            processFileDone();
        }
    }

    /// <summary>
    /// Saves the current TextAsset's bytes under its name plus .zip, then waits for
    /// CallbackFileZiper. Once index passes the end of the list, the chain finishes.
    /// </summary>
    void processFileNext()
    {
        Debug.Log("processFileNext:"+index+"="+fileList.Count);
        if (index >= fileList.Count)
        {
            processFileDone();
        }
        else
        {
            TextAsset textData = fileList[index] as TextAsset;
            string zipname = textData.name + ".zip";
            fileSaveAndZiper = EkFileSaveAndZip.SaveFile(textData.bytes, zipname, string.Empty, true);
            fileSaveAndZiper.aEvent = CallbackFileZiper;
        }
    }

    /// <summary>
    /// Only DecompressError and DecompressOver change the flow; every other status only logs.
    /// </summary>
    void CallbackFileZiper(FileSaveZipStatus initStatus)
    {
        fileStatus = initStatus;
        if (initStatus == FileSaveZipStatus.SaveStart)
        {
            Debug.Log("SaveStart");
        }
        else if (initStatus == FileSaveZipStatus.Save)
        {
            Debug.Log("Save:" +fileSaveAndZiper.SaveProgress);
        }
        else if (initStatus == FileSaveZipStatus.SaveOver)
        {
            Debug.Log("SaveOver");
        }
        else if (initStatus == FileSaveZipStatus.DecompressStart)
        {
            Debug.Log("DecompressStart");
        }
        else if (initStatus == FileSaveZipStatus.DecompressError)
        {
            Debug.Log("DecompressError");
            // The loading job and the prompt close; the tool stays shut.
            fileSaveAndZiper = null;
            SceneManager.Instance.Close(null);
            promptDownload.GetComponent<EkPlayModelItem>().promptTitleText.text = "解压缩资源失败";
            GAui gAunim = promptDownload.GetComponent<GAui>();
            gAunim.AnimDone = delegate () {
                Image maskImage = mask.GetComponent<Image>();
                maskImage.enabled = false;
            };
            gAunim.MoveOut();
        }
        else if (initStatus == FileSaveZipStatus.DecompressOver)
        {
            // index advances only here; an error stops the unpacking.
            index += 1;
            processFileNext();
        }
    }
    
    
    /// <summary>
    /// Closes the loading job, unlocks the entry, and opens the tool once the prompt has slid out.
    /// </summary>
    void processFileDone()
    {
        fileSaveAndZiper = null;
        SceneManager.Instance.Close(null);
        EkSetItemBox item = currentSelectObject.GetComponent<EkSetItemBox>();
        item.lockbox.SetActive(false);
        GAui gAunim = promptDownload.GetComponent<GAui>();
        gAunim.AnimDone = delegate () {
            Image maskImage = mask.GetComponent<Image>();
            maskImage.enabled = false;
            showTool();
        };
        gAunim.MoveOut();
    }

    /// <summary>
    /// Sends the search rows marked push = 1 to the server as JSON from inside a loading job. If
    /// there are no such rows, the menu slides out directly. Otherwise the menu slides out when the
    /// job closes. If the reply's success is true, each sent row is set to Push 0 and updated
    /// locally.
    /// </summary>
    void processUpdateData()
    {
        Debug.Log("processUpdateData");
        string push_condition = "where push = 1";
        ek_system_search[] pushArray = EkInitManager.Instance.selectData_ek_system_search (push_condition);
        if (pushArray == null)
        {
            StartCoroutine(MoveOut(menuBox));
            return;
        }
        List<ek_system_search> pushList = new List<ek_system_search>();
        pushList.AddRange (pushArray);
        // The rows are serialized here, and the same pushList is reset after a successful reply.
        string pushStr = JsonUtil.ToJson (pushList);

        LoadingJobData loadingJobData = new LoadingJobData(string.Empty);
        loadingJobData.PutExtra ("message", "请稍等...");
        loadingJobData.finishedDelegate = delegate (List<object> obj, LoadingJobController job) {
            System.DateTime now = System.DateTime.Now;
            string postDate = now.Ticks.ToString ();
            List<string> urlParts = new List<string> ();
            urlParts.Add (EkInitManager.Instance.BaseServerUrl);
            urlParts.Add ("app");
            urlParts.Add ("updatetoolsearch");
            Dictionary<string, string> datas = new Dictionary<string, string> ();
            datas.Add ("userid", Register.GetString ("userid", "0"));
            datas.Add ("search", pushStr);
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-Type", "application/json");
            string url = Http.CreateURL(urlParts, null, null);
            HttpData aData = new HttpData (url);
            aData.headers = headers;
            aData.datas = datas;
            aData.popUp = false;
            aData.finishedDelegate = delegate (UnityEngine.Networking.UnityWebRequest www) {
                if (www == null)
                {
                    SceneManager.Instance.Close(() => {
                        StartCoroutine(MoveOut(menuBox));
                    });
                    return;
                }
                // Closed before the reply is read, so a reply that can't be read still lets the
                // menu slide out.
                SceneManager.Instance.Close(() => {
                    StartCoroutine(MoveOut(menuBox));
                });
                if (! www.isError)
                {
                    Debug.Log(www.downloadHandler.text);
                    System.Collections.IDictionary reply = JsonUtil.FromJson(www.downloadHandler.text);
                    // bool.Parse accepts only True or False, in any letter case, and throws on
                    // anything else.
                    bool success = bool.Parse(reply["success"].ToString());
                    if (success)
                    {
                        if (pushList.Count > 0) {
                            for (int j = 0; j < pushList.Count; j++) {
                                ek_system_search item = pushList[j];
                                item.Push = 0;
                                EkInitManager.Instance.updateData_ek_system_search (item);
                            }
                        }
                    }
                }
            };

            HttpManager.Instance.Post (aData, null);
        };
        SceneManager.Instance.LoadingJob(loadingJobData, null, null);
    }
    
    #endregion

    #region Public functions

    /// <summary>
    /// Starts the slide-in with no delay. The banner is shown once the slide-in is done.
    /// </summary>
    public void showToolMenuBox()
    {
        Debug.Log("showRootCategoryBox");
        StartCoroutine(MoveIn(menuBox, 0.0f));
    }
    
    /// <summary>
    /// Hides the banner and hands off to processUpdateData, which slides the menu out after the
    /// pending searches are sent.
    /// </summary>
    public void hiddenToolMenuBox()
    {
        EkInitManager.Instance.hiddenGoogleBanner();
        processUpdateData();
    }
    
    /// <summary>
    /// Waits the given number of seconds, resets the animation, then moves the box and its children
    /// in.
    /// </summary>
    IEnumerator MoveIn(GameObject box, float time)
    {
        yield return new WaitForSeconds(time);
        GEAnim gAunim = box.GetComponent<GEAnim>();
        gAunim.Reset();
        gAunim.AnimDone = delegate ()
        {
            EkInitManager.Instance.showGoogleBanner();
        };
        gAunim.MoveIn(eGUIMove.SelfAndChildren);
    }
    
    /// <summary>
    /// Waits one frame, then slides the box and its children out and calls FinishDone if one is
    /// set.
    /// </summary>
    IEnumerator MoveOut(GameObject box)
    {
        yield return null;
        GEAnim gAunim = box.GetComponent<GEAnim>();
        gAunim.AnimDone = delegate () {
            if (FinishDone != null)
            {
                FinishDone();
            }
        };
        gAunim.MoveOut(eGUIMove.SelfAndChildren);
    }

    /// <summary>
    /// Each frame, while aStatus is Start and a downloader exists, fills the progress image from
    /// Progress. It shows the file size with SProgress, or 0% until a size is known.
    /// </summary>
    void Update()
    {
        if (aStatus == AssetBundleInitalStatus.Start && lessonDownloader != null) {
            EkPlayModelItem item = promptDownload.GetComponent<EkPlayModelItem>();
            item.promptProgressImage.fillAmount = lessonDownloader.Progress;
            string progress = "0%";
            if (lessonDownloader.Filesize != null) {
                progress = lessonDownloader.Filesize + "  (" + lessonDownloader.SProgress + ")";
            }
            item.promptProgressText.text = progress;
        }
    }
        #endregion
    #region UnityEditor functions
    #endregion
}
