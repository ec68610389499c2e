/*
 * Fills one row of a book detail page and runs the flow for acquiring and downloading that book.
 * SetItemData picks the row's content from the item's mIndex: a header with title, statistics,
 * ratings and price; an intro or description text block; or a list of reviews. It then resizes the
 * row to fit. The header's bottom button leads through OnBookButtonClick to a free enrolment or a
 * purchase, which is posted to the server, and then to downloadBook. downloadBook walks
 * EkInitManager.bookUpdateList one downloader at a time, then finishDownload hands over to
 * processDB, which loads missing lesson databases as TextAssets and saves and decompresses each in
 * turn. Every method reads the selected book from EkBookDetailDataSourceMgr.Get.bookItemData
 * instead of taking it as an argument, and Update polls the active downloader for progress.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System;

using ElroLin;
using CydeLin;
using EvroRo;
using UnityEngine.EventSystems;

public class EkBookDetailItemDetail : MonoBehaviour {

	public GameObject detailTopbox;
    public GameObject detailAskbox;
	public GameObject detailReviewbox;

    public GameObject itemaskbox;
    public GameObject itemanswerbox1;
    public GameObject itemanswerbox2;
    public GameObject itemanswerbox3;
    public GameObject itemreadmorebox;

    public GameObject itemreviewtopbox;
    public GameObject itemreviewcontentbox;

	public GameObject itemempty;

    protected List<AssetBundleInitialData> downloads;
    /// <summary>
    /// Shared cursor for two chains: the asset bundle download chain (downloadAssetBundleNext) and
    /// the file decompress chain (processFileNext). Each resets it to 0 before it starts, so the
    /// chains must not overlap; finishDownload starts processDB only after the download chain has
    /// ended.
    /// </summary>
    protected int index=0;
    private bool isFinish=false;

	public Text introText;
    public Text cateText;

    public Text buyText;

	public GameObject detailBottomBox;

	public GameObject mContentRootObj;
	public Text mIndexText;

    /// <summary>
    /// Last status reported by lessonDownloader; Update draws download progress only while this is
    /// Start and a downloader is still held.
    /// </summary>
    private AssetBundleInitalStatus aStatus;
    /// <summary>
    /// Downloader for the current bookUpdateList entry. It is set to null on an HTTP error or
    /// timeout and in finishDownload, which stops Update from reading it.
    /// </summary>
    private AssetBundleInitialMultipleDownloader lessonDownloader;

    /// <summary>
    /// Save-and-unzip job for the current fileList entry; processFileNext replaces it for each
    /// file.
    /// </summary>
    private EkFileSaveAndZip fileSaveAndZiper;
    private FileSaveZipStatus fileStatus;

    /// <summary>
    /// Zip file names collected by checkBaseSqlite and checkLessonSqlite; processDB clears it on
    /// each run.
    /// </summary>
    private List<string> mList =new List<string>();
    /// <summary>
    /// Bundles that processDB asks its loading job to load; checkSqlite fills it after processDB
    /// has cleared it.
    /// </summary>
    private List<AssetBundleData> assetBundles=new List<AssetBundleData>();

    public delegate void FinishDelegate();
    private FinishDelegate mFinishDone;

	/// <summary>
	/// Row position recorded by SetItemData; mItemIndex keeps its initial -1 and is exposed through
	/// ItemIndex.
	/// </summary>
	private int mItemDataIndex=-1;
	private int mChildDataIndex=-1;
	private int mItemIndex=-1;

	public FinishDelegate FinishDone
	{
		get{ return mFinishDone; }
		set{ mFinishDone = value; }
	}
    /// <summary>
    /// Objects returned by processDB's loading job, expected to be TextAssets, which are consumed
    /// in order by processFileNext.
    /// </summary>
    private List<object> fileList = new List<object>();

	/// <summary>
	/// Clears the bottom bar's bundle data and hides its download progress before the row is used
	/// again.
	/// </summary>
	public void Init(){
		EkBookDetailBottom detailButtom = detailBottomBox.GetComponent<EkBookDetailBottom>();
		detailButtom.assetBundleData = null;
		detailButtom.download.SetActive(false);
	}

	//星星按钮的回调
	private void OnStarClicked(int index)
	{
	}

	//设置评分的状态
	public void SetStarCount(int count)
	{
	}

	/// <summary>
	/// itemType comes from itemData.mIndex: 0 builds the header, 1 shows lesson.Info, 2 shows
	/// lesson.Descript and 3 lists reviews; other values leave every section hidden. All sections
	/// are hidden first so that a reused row shows only one. The lesson and its data always come
	/// from the shared bookItemData, not from itemData; if bookItemData is null the row stays
	/// blank.
	/// </summary>
	public void SetItemData(ItemData itemData,int itemIndex,int childIndex)
    {
		this.mItemDataIndex = itemIndex;
		this.mChildDataIndex = childIndex;
        int itemType=itemData.mIndex;
		detailTopbox.SetActive(false);
		introText.transform.parent.gameObject.SetActive(false);
        cateText.transform.parent.gameObject.SetActive(false);
        detailAskbox.SetActive(false);
		detailReviewbox.SetActive(false);

		ItemData bookItemData = EkBookDetailDataSourceMgr.Get.bookItemData;
		if (bookItemData == null)
		{
			return;
		}
        ek_system_lesson lesson = bookItemData.mLesson as ek_system_lesson;


        // Rows are reused, so entries made by an earlier call are removed. Each child is detached
        // before Destroy because Destroy only takes effect at the end of the frame; without the
        // detach, childCount would never drop and the loop would not end. Each child is expected
        // to carry a Button component.
        if(detailAskbox.transform.childCount>0){
            
            Debug.Log("Cleaning map...");
            while (detailAskbox.transform.childCount > 0) {            
               
                Transform child = detailAskbox.transform.GetChild(0);
                child.parent = null;//从Hierarchy面板中删除
                child.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
                Destroy(child.gameObject);

            }
            
        }
		// Same cleanup for the review box, whose entries are instantiated in the itemType 3 branch
		// below.
		if(detailReviewbox.transform.childCount>0){

			Debug.Log("Cleaning map...");
			while (detailReviewbox.transform.childCount > 0) {            

				Transform child = detailReviewbox.transform.GetChild(0);
				child.parent = null;//从Hierarchy面板中删除
				child.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
				Destroy(child.gameObject);

			}

		}

        if (itemType == 0)
        {
			detailTopbox.SetActive(true);

			EkBookDetailTop detailTop=detailTopbox.GetComponent<EkBookDetailTop>();
			EkBookDetailBottom detailButtom=detailBottomBox.GetComponent<EkBookDetailBottom>();

			Button bookShowButton=detailBottomBox.GetComponent<Button>();
			// The old listener is removed first so that repeated calls on a reused row do not
			// stack click handlers.
			bookShowButton.onClick.RemoveAllListeners();
			bookShowButton.onClick.AddListener(delegate(){
				OnBookButtonClick();
			});

			// The cover sprite is cached on bookItemData. On a miss it is loaded asynchronously
			// from the "qicaishibook" bundle by mSpriteName and cached, so later calls set it at
			// once.
			if(bookItemData.mSprite!=null){
				detailTop.bookIcon.sprite = bookItemData.mSprite as Sprite;
			}
			else
            {


                AssetBundleData bundleData = new AssetBundleData("qicaishibook");
                bundleData.objName = bookItemData.mSpriteName;
                bundleData.type = typeof (Sprite);
                AssetBundleManager.Instance.LoadAssetBundle(bundleData, (obj) =>
                {
                    if (obj != null)
                    {
                        bookItemData.mSprite = obj;

                       detailTop.bookIcon.sprite = bookItemData.mSprite as Sprite;
                    }


                });
            }

			// All three status badges start hidden; only the owned-lesson branch below shows the
			// first two again.
			detailTop.studystatus1.transform.gameObject.SetActive(false);
			detailTop.studystatus2.transform.gameObject.SetActive(false);
			detailTop.studystatus3.transform.gameObject.SetActive(false);

            detailTop.bookTitleText.text = lesson.Title;
            detailTop.bookExtraTitleText.text = lesson.Extratitle;

			// The category path stores levels separated by '|'. Each separator becomes a bold
			// coloured dot, so "A|B" is shown as A·B.
			string catePath=bookItemData.mCateName.Replace("|","<b><color=#ef6917>·</color></b>");
			detailTop.bookCatePathText.text = catePath;
			detailTop.studyScoreText.text ="<color=#bbbbbb>学分: </color>"+"<color=#ee4134>"+lesson.Studyscore+"</color>";
			detailTop.studyScoreText2.text =lesson.Studyscore;
			// Only the text before the first space of Builddate is shown, which drops a trailing
			// time part.
			detailTop.buildDateText.text ="<color=#bbbbbb>创建日期: </color>"+"<color=#bbbbbb>"+lesson.Builddate.Split(new char[]{' '})[0]+"</color>";

			// The labels are filled in reverse order: rate1Text shows Rate5 and rate5Text shows
			// Rate1. These values from the lesson are a default that the statistics below
			// overwrite.
			detailTop.rate1Text.text = lesson.Rate5.ToString();
			detailTop.rate2Text.text = lesson.Rate4.ToString();
			detailTop.rate3Text.text = lesson.Rate3.ToString();
			detailTop.rate4Text.text = lesson.Rate2.ToString();
			detailTop.rate5Text.text = lesson.Rate1.ToString();

			detailTop.studyCountText.fontSize = 23;
			// Statistics are taken, in order, from the statistic cached on bookItemData, then from
			// EkInitManager's dictionary keyed by the lesson id string (and cached on
			// bookItemData), then from the lesson's own counters. The finished count is always
			// Finishstudynum plus Finishrestudynum.
			if(bookItemData.mSystemLessonStatistic!=null){

				ek_system_lesson_statistic lessonStatistic=bookItemData.mSystemLessonStatistic as ek_system_lesson_statistic;

				detailTop.studyCountText.text ="<color=#47d011>订阅</color>"+"<color=#50e754>"+"("+lessonStatistic.Ordernum+")"+"</color>"
					+" <color=#e76a17>在学</color>"+"<color=#d86d39>"+"("+lessonStatistic.Nowstudynum+")"+"</color>"
					+" <color=#12c3b9>学完</color>"+"<color=#14a9d1>"+"("+(lessonStatistic.Finishstudynum + lessonStatistic.Finishrestudynum)+")"+"</color>";

				detailTop.rate1Text.text = lessonStatistic.Rate5.ToString();
				detailTop.rate2Text.text = lessonStatistic.Rate4.ToString();
				detailTop.rate3Text.text = lessonStatistic.Rate3.ToString();
				detailTop.rate4Text.text = lessonStatistic.Rate2.ToString();
				detailTop.rate5Text.text = lessonStatistic.Rate1.ToString();

			}else{

				if(EkInitManager.Instance.LessonStatisticDictionary.ContainsKey(lesson.Lessonid.ToString())){

					ek_system_lesson_statistic lessonStatistic=EkInitManager.Instance.LessonStatisticDictionary[lesson.Lessonid.ToString()];

					bookItemData.mSystemLessonStatistic = lessonStatistic;

					detailTop.studyCountText.text ="<color=#47d011>订阅</color>"+"<color=#50e754>"+"("+lessonStatistic.Ordernum+")"+"</color>"
						+" <color=#e76a17>在学</color>"+"<color=#d86d39>"+"("+lessonStatistic.Nowstudynum+")"+"</color>"
						+" <color=#12c3b9>学完</color>"+"<color=#14a9d1>"+"("+(lessonStatistic.Finishstudynum + lessonStatistic.Finishrestudynum)+")"+"</color>";

					detailTop.rate1Text.text = lessonStatistic.Rate5.ToString();
					detailTop.rate2Text.text = lessonStatistic.Rate4.ToString();
					detailTop.rate3Text.text = lessonStatistic.Rate3.ToString();
					detailTop.rate4Text.text = lessonStatistic.Rate2.ToString();
					detailTop.rate5Text.text = lessonStatistic.Rate1.ToString();

				}else{
					detailTop.studyCountText.text ="<color=#47d011>订阅</color>"+"<color=#50e754>"+"("+lesson.Ordernum+")"+"</color>"
						+" <color=#e76a17>在学</color>"+"<color=#d86d39>"+"("+lesson.Nowstudynum+")"+"</color>"
						+" <color=#12c3b9>学完</color>"+"<color=#14a9d1>"+"("+(lesson.Finishstudynum + lesson.Finishrestudynum)+")"+"</color>";

					detailTop.rate1Text.text = lesson.Rate5.ToString();
					detailTop.rate2Text.text = lesson.Rate4.ToString();
					detailTop.rate3Text.text = lesson.Rate3.ToString();
					detailTop.rate4Text.text = lesson.Rate2.ToString();
					detailTop.rate5Text.text = lesson.Rate1.ToString();
				}


			}


			//buy
				detailButtom.isPurchase = false;
				detailButtom.buy.SetActive(false);
				detailButtom.bottomleft.SetActive(false);
				RectTransform rightStatus=detailButtom.bottomright.GetComponent<RectTransform>();


		// Store Type 6 is a free lesson. Types 1, 2 and 3 are prices shown with a currency sign, a
		// diamond icon or a coin icon. Any other non-6 type is still marked as paid, with an empty
		// price followed only by the suffix.
		if(bookItemData.mSystemStore!=null){

			detailButtom.buy.SetActive(true);
			ek_system_store store=bookItemData.mSystemStore as ek_system_store;
			string tmpStr=string.Empty;

			if(store.Type == 6){
				tmpStr="免费学习课程";
			}else{

				detailButtom.isPurchase=true;

				if(store.Type ==1){
					tmpStr="￥"+store.Price2;
				}else if(store.Type ==2){
					detailButtom.bottomleft.SetActive(true);
					detailButtom.leftdiamond.SetActive(true);
					detailButtom.leftcoin.SetActive(false);
					tmpStr=store.Price2;
				}else if(store.Type ==3){
					detailButtom.bottomleft.SetActive(true);
					detailButtom.leftdiamond.SetActive(false);
					detailButtom.leftcoin.SetActive(true);
					tmpStr=store.Price2;
				}

				// Dates lose their hyphens and are compared as integers with formatDate2's result.
				// This gives date order when all three have the same year-month-day digit layout.
				// The window includes both its first and last day; inside it the price is struck
				// through and the lesson counts as free.
				if(store.Promotion == 1){

					string beginDate=store.Probegindate.Replace("-",string.Empty);
					string endDate=store.Proenddate.Replace("-",string.Empty);
					string currDate=EkLessonExtraConstant.formatDate2();

					int beginint=int.Parse(beginDate);
					int endint=int.Parse(endDate);
					int currint=int.Parse(currDate);
					if(currint <= endint && beginint <= currint){
						detailButtom.isPurchase = false;

						string tmpTitle2=tmpStr;
						tmpStr="<s><i>"+tmpTitle2+"</i></s>"+" (限免) 学习课程";
					}

				}
				// The suffix is added only when the lesson is still paid; the free and promotion
				// labels already carry it.
				if(detailButtom.isPurchase){

					tmpStr += " 学习课程";
				}

			}
			// The bottom-right box is set to the label's preferred width so that the button fits
			// its text.
			detailButtom.rightTmpText.text=tmpStr;
			RectTransform rightTransform=detailButtom.bottomright.GetComponent<RectTransform>();
			Vector2 newSizeDelta=rightTransform.sizeDelta;
			newSizeDelta.x= detailButtom.rightTmpText.preferredWidth;
			rightTransform.sizeDelta = newSizeDelta;

		}
		else
		{
			detailButtom.rightTmpText.text="学习课程";
			RectTransform rightTransform=detailButtom.bottomright.GetComponent<RectTransform>();
			Vector2 newSizeDelta=rightTransform.sizeDelta;
			newSizeDelta.x= detailButtom.rightTmpText.preferredWidth;
			rightTransform.sizeDelta = newSizeDelta;
		}





			// The user already owns the lesson. The first badge is loaded from "study_status_"
			// plus the user lesson Status and cached. At this point isPurchase still shows whether
			// the store was paid, so the second badge appears only for paid lessons.
			if(bookItemData.mUserLesson!=null){

				ek_user_lesson userLesson=bookItemData.mUserLesson as ek_user_lesson;


				if(bookItemData.mStudyStatusSprite!=null){
					detailTop.studystatus1.sprite = bookItemData.mStudyStatusSprite as Sprite;
					detailTop.studystatus1.transform.gameObject.SetActive(true);
				}
				else {

					AssetBundleData bundleData = new AssetBundleData("qicaishibook");
					bundleData.objName = "study_status_"+userLesson.Status;

					bundleData.type=typeof(Sprite);
					AssetBundleManager.Instance.LoadAssetBundle(bundleData, (obj) =>
						{
							if(obj!=null){
								bookItemData.mStudyStatusSprite =obj;
								detailTop.studystatus1.sprite = bookItemData.mStudyStatusSprite as Sprite;
								detailTop.studystatus1.transform.gameObject.SetActive(true);
							}


						});
				}

				if(detailButtom.isPurchase){

					if(bookItemData.mStudyStatusSprite2!=null){
						detailTop.studystatus2.sprite = bookItemData.mStudyStatusSprite2 as Sprite;
						detailTop.studystatus2.transform.gameObject.SetActive(true);
					}
					else {

						AssetBundleData bundleData = new AssetBundleData("qicaishibook");
						bundleData.objName = "study_status_"+8;

						bundleData.type=typeof(Sprite);
						AssetBundleManager.Instance.LoadAssetBundle(bundleData, (obj) =>
							{
								if(obj!=null){
									bookItemData.mStudyStatusSprite2 =obj;
									detailTop.studystatus2.sprite = bookItemData.mStudyStatusSprite2 as Sprite;
									detailTop.studystatus2.transform.gameObject.SetActive(true);
								}


							});
					}

				}



				// The label reflects the download status. isPurchase is then cleared and buy
				// hidden, so a click takes the download path instead of the purchase path.
				buyText.text = "学习中";
				if(bookItemData.mDownloadStatus==BookDownloadStatus.Update){
					buyText.text = "更新课程资源";
				}
				if(bookItemData.mDownloadStatus==BookDownloadStatus.UnDownload){
					buyText.text = "下载课程资源";
				}
				detailButtom.isPurchase = false;
				detailButtom.buy.SetActive(false);
			}

			// The header always uses a fixed row height of 460.
			OnExpandChanged(460);
        }

        //1-课程信息
        if (itemType == 1)
        {
			introText.transform.parent.gameObject.SetActive(true);
			introText.text = lesson.Info;
			// Height is the text's preferred height plus 40 of padding, with a minimum of 200. For
			// example, 120 gives 160, which is raised to 200; 300 gives 340.
			float measureHeight=introText.preferredHeight;
			RectTransform transform=introText.transform.parent.gameObject.transform.GetComponent<RectTransform>();
			Vector2 newSizeDelta=transform.sizeDelta;
			measureHeight+=40;
			if(measureHeight<=200){
				measureHeight=200;
			}
			newSizeDelta.y= measureHeight;
			transform.sizeDelta = newSizeDelta;
			OnExpandChanged(measureHeight);
        }

        //2-课程简介
        if (itemType==2)
        {
            cateText.transform.parent.gameObject.SetActive(true);
            cateText.text = lesson.Descript;

			// Same sizing as the intro block: preferred height plus 40, at least 200.
			float measureHeight=cateText.preferredHeight;
			RectTransform    transform=cateText.transform.parent.gameObject.GetComponent<RectTransform>();
			Vector2 newSizeDelta=transform.sizeDelta;
			measureHeight+=40;
			if(measureHeight<=200){
				measureHeight=200;
			}
			newSizeDelta.y= measureHeight;
			transform.sizeDelta = newSizeDelta;
			OnExpandChanged(measureHeight);
        }

        //3-课程评价
        if (itemType==3)
        {



            detailReviewbox.SetActive(true);
			// Each feedback entry is matched to its author by Id == Userid, and entries without a
			// matching user are skipped. A missing or empty feedback list gives the empty
			// placeholder instead.
			List<ek_lesson_feedback> lessonFeedbackList = bookItemData.mLessonFeedback as List<ek_lesson_feedback>;
			List<ek_users> feedBackUserList = bookItemData.mUser as List<ek_users>;

			bool hasFeedback=false;
			if(lessonFeedbackList != null && lessonFeedbackList.Count>0)
			{

				hasFeedback=true;
			}

			float fullHeight=0.0f;
			if(hasFeedback){

				int listCount=lessonFeedbackList.Count;

				for(int i=0;i<listCount;i++){

					ek_lesson_feedback iFeedback=lessonFeedbackList[i];
					ek_users iUser = feedBackUserList.Find(x => x.Id == iFeedback.Userid);

					if(iUser == null){
						continue;
					}
					GameObject topBox = UnityEngine.Object.Instantiate(itemreviewtopbox);
					topBox.transform.SetParent(detailReviewbox.transform, false);

					GameObject contendBox= UnityEngine.Object.Instantiate(itemreviewcontentbox);
					contendBox.transform.SetParent(detailReviewbox.transform, false);


					EkReviewInfoBox reviewInfoBox=topBox.GetComponent<EkReviewInfoBox>();
					EkReviewContentBox reviewContentBox=contendBox.GetComponent<EkReviewContentBox>();

					RectTransform rt =reviewContentBox.GetComponent<RectTransform>();
					// Each review adds 90 for the top box. The content box is its text height plus
					// 65+20+80, at least 230. For example, a text height of 40 gives 205, which is
					// raised to 230, so that entry adds 320 in total.
					fullHeight+=(90);
					Vector2 contentSizeDelta=rt.sizeDelta;


					reviewInfoBox.usernameText.text = iUser.Username;
					reviewInfoBox.reviewDateText.text= iFeedback.Builddate;
					EkInitManager.Instance.processUserFace(iUser.Photo,reviewInfoBox.userIcon.gameObject);
					reviewContentBox.reviewContentText.text = iFeedback.Content;


					contentSizeDelta.y =reviewContentBox.reviewContentText.preferredHeight+65+20+80;
					if(contentSizeDelta.y<230){
						contentSizeDelta.y=230;
					}
					processStar(reviewContentBox.starList,iFeedback.Star);


					rt.sizeDelta = contentSizeDelta;
					fullHeight+=contentSizeDelta.y;
				}

			}else{

				GameObject emptyBox= UnityEngine.Object.Instantiate(itemempty);
				Text emptyText=emptyBox.transform.GetChild(0).gameObject.GetComponent<Text>();
				emptyText.text = "暂未评价,快去盖楼！";
				emptyBox.transform.SetParent(detailReviewbox.transform, false);
				fullHeight+=200;
			}

			// A bottom margin of 20 is added. With no reviews, the row is therefore 200+20 = 220.
			fullHeight+=20;
			RectTransform transform=detailReviewbox.GetComponent<RectTransform>();
			Vector2 newSizeDelta=transform.sizeDelta;
			newSizeDelta.y=fullHeight;
			transform.sizeDelta = newSizeDelta;

			OnExpandChanged(fullHeight);
        }

    }
		
	/// <summary>
	/// Colours the first count images of the star list. A count of 0 returns at once, and images at
	/// or past count are left unchanged. A count of 3 with five images colours indexes 0 to 2, and
	/// a count above the list size colours them all.
	/// </summary>
	public void processStar(object star,int count){

		if(count == 0){
			return;
		}

		List<Image> starList = star as List<Image>;

		for (int i = 0; i < starList.Count; i++)
		{
			Image starImage = starList[i];

			if(i < count)
			{
				starImage.color = EkLessonExtraConstant.REVIEW_RED_COLOR;
			}else{

				break;
			}
		}
	}

	/// <summary>
	/// A lesson that is owned and already downloaded does nothing. An owned lesson goes straight to
	/// downloadBook, which updates its resources. Otherwise a loading job looks up the lesson's
	/// store rows with visible = 0: a free or promotional store goes to processStoreAndLesson, a
	/// paid one opens a confirm dialog, and no store row goes to processFreeLesson.
	/// </summary>
	public void OnBookButtonClick(){


		EkBookDetailBottom detailButtom = detailBottomBox.GetComponent<EkBookDetailBottom>();
		Debug.Log("OnBookButtonClick"+detailButtom.isPurchase);
		ItemData bookItemData = EkBookDetailDataSourceMgr.Get.bookItemData;
        ek_system_lesson lesson = bookItemData.mLesson as ek_system_lesson;

		if(bookItemData.mDownloadStatus == BookDownloadStatus.Download && bookItemData.mUserLesson!=null){
			return;
		}
		if(bookItemData.mUserLesson!=null){
			//更新
			downloadBook();
			return;
		}

		LoadingJobData loadingJobData=new LoadingJobData(string.Empty);
		loadingJobData.PutExtra("message", "请稍等...");
		loadingJobData.finishedDelegate = delegate(List<object> arg1 , LoadingJobController arg2){

			string whereStr="where lessonid = "+lesson.Lessonid+" And visible = 0";
			EvroRo.ek_system_store[] systemStores= EkInitManager.Instance.selectData_ek_system_store(whereStr);

			ElroLin.SceneManager.Instance.Close();
			if(systemStores!=null){

				// Only the first matching store row is used.
				ek_system_store store=systemStores[0];

				// isPurchase was set by SetItemData from the same lesson's store data, so the
				// price shown and the branch taken here agree.
				if(!detailButtom.isPurchase){

					//免费课程或限免

					LoadingJobData loadingJobData3=new LoadingJobData(string.Empty);
					loadingJobData3.PutExtra("message", "请稍等...");
					loadingJobData3.finishedDelegate=delegate(List<object> arg3 , LoadingJobController arg4){
						processStoreAndLesson(store,"免费或限免课程");
					};
					ElroLin.SceneManager.Instance.LoadingJob(loadingJobData3);

				}else{

					//付费

					LoadingJobData loadingJobData3=new LoadingJobData(string.Empty);
					// The confirm button's action is passed to the dialog inside a list under the
					// "delegate" key; the list gets one action chosen by store type.
					loadingJobData3.dialogType = DialogType.YesOrNo;
					loadingJobData3.PutExtra("title","购买提示");
					loadingJobData3.PutExtra("button1message","<b>去支付</b>");
					loadingJobData3.PutExtra("button0message","取消");
					List<object> actionList=new List<object>();

					string payMessageStr=string.Empty;
					if(store.Type ==1){
						payMessageStr="购买"+lesson.Title+"课程需要支付￥"+store.Price2+"元！";
						// Type 1 is paid through Alipay with the lesson title and Price2. The
						// purchase is recorded in a new loading job once the payment callback
						// returns a message.
						EkDialogBox1.ButtonDelegate butActionAli=delegate(bool obj){

							string productName="购买"+lesson.Title+"课程";

							EkStoreManager.Instance.AlipayProduct(productName,store.Price2,delegate(string messageStr){

								LoadingJobData loadingJobData4=new LoadingJobData(string.Empty);
								loadingJobData4.PutExtra("message", "请稍等...");
								loadingJobData4.finishedDelegate = delegate(List<object> obj5 , LoadingJobController arg5){

									processStoreAndLesson(store,payMessageStr);
								};
								ElroLin.SceneManager.Instance.LoadingJob(loadingJobData4);
							});

						};
						actionList.Add(butActionAli);

					}else if(store.Type ==2){
						payMessageStr="购买"+lesson.Title+"课程需要支付"+store.Price2+"宝石！";
						EkDialogBox1.ButtonDelegate butActionDiamond=delegate(bool obj){
							// Diamond and coin prices are parsed from Price2 as integers. The
							// balance is reduced locally, Push = 1 marks the activity for later
							// syncing, and the activity is saved before the purchase is recorded.
							// An insufficient balance only shows a message.
							int price=int.Parse(store.Price2);
							if(EkInitManager.Instance.UserActivity.Diamond >= price){
								EkInitManager.Instance.UserActivity.Diamond -= price;
								EkInitManager.Instance.UserActivity.Push=1;
								EkInitManager.Instance.updateData_ek_user_activity(EkInitManager.Instance.UserActivity);
								LoadingJobData loadingJobData4=new LoadingJobData(string.Empty);
								loadingJobData4.PutExtra("message", "请稍等...");
								loadingJobData4.finishedDelegate = delegate(List<object> obj5 , LoadingJobController arg5){

									processStoreAndLesson(store,payMessageStr);
								};
								ElroLin.SceneManager.Instance.LoadingJob(loadingJobData4);

							}else{


								LoadingJobData loadingJobData5=new LoadingJobData(string.Empty);
								loadingJobData5.dialogType = DialogType.Yes;
								loadingJobData5.PutExtra("message", "宝石不足，无法完成购买！");
								ElroLin.SceneManager.Instance.LoadingJob(loadingJobData5);
							}

						};
						actionList.Add(butActionDiamond);
					}else if(store.Type ==3){
						payMessageStr="购买"+lesson.Title+"课程需要支付"+store.Price2+"金币！";
						EkDialogBox1.ButtonDelegate butActionCoin=delegate(bool obj){
							int price=int.Parse(store.Price2);
							if(EkInitManager.Instance.UserActivity.Coin >= price){
								EkInitManager.Instance.UserActivity.Coin -= price;
								EkInitManager.Instance.UserActivity.Push=1;
								EkInitManager.Instance.updateData_ek_user_activity(EkInitManager.Instance.UserActivity);


								LoadingJobData loadingJobData4=new LoadingJobData(string.Empty);
								loadingJobData4.PutExtra("message", "请稍等...");
								loadingJobData4.finishedDelegate = delegate(List<object> obj5 , LoadingJobController arg5){

									processStoreAndLesson(store,payMessageStr);
								};
								ElroLin.SceneManager.Instance.LoadingJob(loadingJobData4);
							}else{


								LoadingJobData loadingJobData5=new LoadingJobData(string.Empty);
								loadingJobData5.dialogType = DialogType.Yes;
								loadingJobData5.PutExtra("message", "金币不足，无法完成购买！");
								ElroLin.SceneManager.Instance.LoadingJob(loadingJobData5);
							}

						};
						actionList.Add(butActionCoin);
					}

					loadingJobData3.PutExtra("message", payMessageStr);
					loadingJobData3.PutExtra("delegate",actionList);
					ElroLin.SceneManager.Instance.LoadingJob(loadingJobData3);
				}



			}else{
				//无商品信息
				LoadingJobData loadingJobData3=new LoadingJobData(string.Empty);
				loadingJobData3.PutExtra("message", "请稍等...");
				loadingJobData3.finishedDelegate=delegate(List<object> arg3 , LoadingJobController arg4){
					processFreeLesson();
				};
				ElroLin.SceneManager.Instance.LoadingJob(loadingJobData3);
			}
		};
		ElroLin.SceneManager.Instance.LoadingJob(loadingJobData);
	}

	/// <summary>
	/// Records an acquisition. A local billing row is saved with Push = 1, marking it as not yet
	/// confirmed, and then posted to store/paylesson with the store and billing as one-element JSON
	/// arrays. On success the returned purchase and user lesson are stored locally, the billing row
	/// is set to Push = 0, and downloadBook starts with a success message. A null response counts
	/// as a timeout, a request error as a connection failure, and success = false as a resource
	/// server failure.
	/// </summary>
	public void processStoreAndLesson(ek_system_store astore,string payinfo){


		ek_user_billing_list userbill=new ek_user_billing_list();
		userbill.Userid = int.Parse(ElroLin.Register.GetString("userid", "0"));
		userbill.Type = astore.Type;
		userbill.Usetype = 0;
		userbill.Title = payinfo;
		// Info joins the store title, lesson id and price with '|', for example "T|12|30";
		// Content2 becomes the store's Content1 and Content2 joined with '|'.
		userbill.Info = astore.Title +"|"+ astore.Lessonid.ToString() +"|"+ astore.Price2.ToString();
		userbill.Content1 = astore.Lessonid;
		userbill.Content2 = astore.Content1;
		userbill.Content2 +="|"+ astore.Content2;

		// The client date is the tick count of the local time, written as a decimal string.
		userbill.Clientdate =DateTime.Now.ToLocalTime().Ticks.ToString();
		userbill.Push = 1;
		EkInitManager.Instance.inseartData_ek_user_billing_list(userbill);


		List<ek_user_billing_list> userbillList=new List<ek_user_billing_list>();
		userbillList.Add(userbill);
		string userbillJson=JsonUtil.ToJson(userbillList);

		// The store's Id is copied into Systemid before the store is serialized, so the server
		// receives both.
		astore.Systemid  = astore.Id;
		List<ek_system_store> storeList=new List<ek_system_store>();
		storeList.Add(astore);
		string storeJson=JsonUtil.ToJson(storeList);

		ItemData bookItemData = EkBookDetailDataSourceMgr.Get.bookItemData;
        ek_system_lesson lesson = bookItemData.mLesson as ek_system_lesson;

		ek_system_category_lesson cateLesson=bookItemData.mCategory as ek_system_category_lesson;


		string dataStr=DateTime.Now.ToLocalTime().Ticks.ToString();
		List<string> tempList=new List<string>();
		tempList.Add(EkInitManager.Instance.BaseServerUrl);
		tempList.Add("store");
		tempList.Add("paylesson");

		Dictionary<string,string> parameterDic=new Dictionary<string,string>();
		parameterDic.Add("lessonid",lesson.Lessonid.ToString());
		parameterDic.Add("categoryid",cateLesson.Id.ToString());
		parameterDic.Add("categorypath",cateLesson.Path);
		parameterDic.Add("userid",ElroLin.Register.GetString("userid", "0"));
		parameterDic.Add("store",storeJson);
		parameterDic.Add("billing",userbillJson);
		parameterDic.Add("date",dataStr);

		Dictionary<string,string> headerDic=new Dictionary<string,string>();
		headerDic.Add("Content-Type","application/json");

		// The request URL is built from the base server URL followed by the path segments "store"
		// and "paylesson".
		string urlStr=ElroLin.Http.CreateURL(tempList);
		ElroLin.HttpData hdata = new ElroLin.HttpData(urlStr);
		hdata.headers = headerDic;
		hdata.datas = parameterDic;
		hdata.popUp=false;

		hdata.finishedDelegate = delegate(UnityWebRequest www)
		{
			ElroLin.SceneManager.Instance.Close();
			if(www == null)
			{
				LoadingJobData loadingJobData3=new LoadingJobData(string.Empty);
				loadingJobData3.dialogType = DialogType.FadeInOrOut;
				loadingJobData3.PutExtra("message", "连接服务器超时！");
				ElroLin.SceneManager.Instance.LoadingJob(loadingJobData3);
				return ;
			}


			if(www.isError)
			{
				LoadingJobData loadingJobData3=new LoadingJobData(string.Empty);
				loadingJobData3.dialogType = DialogType.FadeInOrOut;
				loadingJobData3.PutExtra("message", "连接服务器失败！");
				ElroLin.SceneManager.Instance.LoadingJob(loadingJobData3);
				return ;
			}
			// The response body is parsed as JSON, and its "success" field decides between storing
			// the returned records and showing a failure message.
			IDictionary parserDic=JsonUtil.FromJson(www.downloadHandler.text);
			bool isSuccess=bool.Parse(parserDic["success"].ToString());

			if(isSuccess){

				if(parserDic["purchasedata"] != null){

					IDictionary purchaseDictionary = parserDic["purchasedata"] as IDictionary;
					ek_user_purchase purchase =JsonUtil.FromJson<ek_user_purchase>(purchaseDictionary);
					purchase.Systemid = purchase.Id;
					EkInitManager.Instance.inseartData_ek_user_purchase(purchase);
				}

				if(parserDic["lessondata"] != null){
					IDictionary lessonDictionary =parserDic["lessondata"] as IDictionary;
					ek_user_lesson userLesson1 =JsonUtil.FromJson<ek_user_lesson>(lessonDictionary);
					userLesson1.Systemid = userLesson1.Id;
					EkInitManager.Instance.inseartData_ek_user_lesson(userLesson1);
				}

				userbill.Push = 0;
				EkInitManager.Instance.updateData_ek_user_billing_list(userbill);

				EkBookDetailBottom detailButtom = detailBottomBox.GetComponent<EkBookDetailBottom>();
				detailButtom.buy.SetActive(false);
				buyText.text = "检测课程资源";
				downloadBook("购买成功！");

			}
			else
			{

				LoadingJobData loadingJobData3=new LoadingJobData(string.Empty);
				loadingJobData3.dialogType = DialogType.FadeInOrOut;
				loadingJobData3.PutExtra("message", "连接资源服务器失败！");
				ElroLin.SceneManager.Instance.LoadingJob(loadingJobData3);

			}
		};
		ElroLin.HttpManager.Instance.Post(hdata);
	}

	/// <summary>
	/// Enrols the user in a lesson that has no store row by posting to lesson/buildlesson; no
	/// billing row is made. On success the returned "data" user lesson, if present, is stored
	/// locally and downloadBook starts. Errors are handled the same way as in
	/// processStoreAndLesson.
	/// </summary>
	public void processFreeLesson(){

		ItemData bookItemData = EkBookDetailDataSourceMgr.Get.bookItemData;
        ek_system_lesson lesson = bookItemData.mLesson as ek_system_lesson;
		ek_system_category_lesson cateLesson=bookItemData.mCategory as ek_system_category_lesson;

		string dataStr=DateTime.Now.ToLocalTime().Ticks.ToString();
		List<string> tempList=new List<string>();
		tempList.Add(EkInitManager.Instance.BaseServerUrl);
		tempList.Add("lesson");
		tempList.Add("buildlesson");

		Dictionary<string,string> parameterDic=new Dictionary<string,string>();
		parameterDic.Add("lessonid",lesson.Lessonid.ToString());
		parameterDic.Add("categoryid",cateLesson.Id.ToString());
		parameterDic.Add("categorypath",cateLesson.Path);
		parameterDic.Add("userid",ElroLin.Register.GetString("userid", "0"));
		parameterDic.Add("date",dataStr);

		Dictionary<string,string> headerDic=new Dictionary<string,string>();
		headerDic.Add("Content-Type","application/json");

		string urlStr=ElroLin.Http.CreateURL(tempList);
		ElroLin.HttpData hdata = new ElroLin.HttpData(urlStr);
		hdata.headers = headerDic;
		hdata.datas = parameterDic;
		hdata.popUp=false;

		hdata.finishedDelegate = delegate(UnityWebRequest www)
		{
			ElroLin.SceneManager.Instance.Close();
			if(www == null)
			{
				LoadingJobData loadingJobData3=new LoadingJobData(string.Empty);
				loadingJobData3.dialogType = DialogType.FadeInOrOut;
				loadingJobData3.PutExtra("message", "连接服务器超时！");
				ElroLin.SceneManager.Instance.LoadingJob(loadingJobData3);
				return ;
			}


			if(www.isError)
			{
				LoadingJobData loadingJobData3=new LoadingJobData(string.Empty);
				loadingJobData3.dialogType = DialogType.FadeInOrOut;
				loadingJobData3.PutExtra("message", "连接服务器失败！");
				ElroLin.SceneManager.Instance.LoadingJob(loadingJobData3);
				return ;
			}
			IDictionary parserDic=JsonUtil.FromJson(www.downloadHandler.text);
			bool isSuccess=bool.Parse(parserDic["success"].ToString());

			if(isSuccess){

				if(parserDic["data"] != null){

					IDictionary userLessonDictionary = parserDic["data"] as IDictionary;
					ek_user_lesson userLesson =JsonUtil.FromJson<ek_user_lesson>(userLessonDictionary);
					userLesson.Systemid = userLesson.Id;
					EkInitManager.Instance.inseartData_ek_user_lesson(userLesson);
				}
				downloadBook();

			}
			else
			{

				LoadingJobData loadingJobData3=new LoadingJobData(string.Empty);
				loadingJobData3.dialogType = DialogType.FadeInOrOut;
				loadingJobData3.PutExtra("message", "连接资源服务器失败！");
				ElroLin.SceneManager.Instance.LoadingJob(loadingJobData3);
			}
		};
		ElroLin.HttpManager.Instance.Post(hdata);
	}

	/// <summary>
	/// Does the same as downloadBook's callback but starts the chain right after queueing the
	/// loading job, instead of waiting for that job to finish, and shows no message.
	/// </summary>
	private void processDownloadLessonResource(){
		//pro loadingbar
		LoadingJobData loadingjob4=new LoadingJobData(string.Empty);
		loadingjob4.PutExtra("message", "请稍等...");
		ElroLin.SceneManager.Instance.LoadingJob(loadingjob4);

        if (EkInitManager.Instance.bookUpdateList.Count>0)
        {
            index = 0;
            downloadAssetBundleNext();
        }
        else
        {
            finishDownload();
        }
	}

    /// <summary>
    /// One downloader runs per bookUpdateList entry, and its Over callback moves the index on. With
    /// three entries, indexes 0, 1 and 2 each download, and the third Over reaches index 3, which
    /// calls finishDownload.
    /// </summary>
    private void downloadAssetBundleNext()
    {
        Debug.Log("downloadAssetBundleNext:"+index+"="+EkInitManager.Instance.bookUpdateList.Count);

        if (index<EkInitManager.Instance.bookUpdateList.Count)
        {
            ItemData itemdata = EkInitManager.Instance.bookUpdateList[index];
            lessonDownloader = new AssetBundleInitialMultipleDownloader(itemdata);
            lessonDownloader.aEvent = CallbackLessonDownloader;
            lessonDownloader.DownloadData();
        }
        else
        {
			finishDownload();
        }
    }

    /// <summary>
    /// On an HTTP error or timeout the downloader is dropped, the loading view is closed and a
    /// prompt is shown. The chain stops there, so finishDownload is not reached and the book's
    /// download status is not changed.
    /// </summary>
    private void CallbackLessonDownloader(AssetBundleInitalStatus initStatus){
        this.aStatus = initStatus;
        if (initStatus == AssetBundleInitalStatus.HttpError || initStatus == AssetBundleInitalStatus.HttpTimeover)
        {
            lessonDownloader = null;
            ElroLin.SceneManager.Instance.Close();
            EkDialogManager.Instance.showDialogPromptBox(initStatus == AssetBundleInitalStatus.HttpError ? "下载资源失败！" : "连接服务器超时！");
        }

        if (initStatus == AssetBundleInitalStatus.Start)
        {
           EkBookDetailBottom detailButtom = detailBottomBox.GetComponent<EkBookDetailBottom>();
           detailButtom.download.SetActive(true);
        }

        if (initStatus == AssetBundleInitalStatus.Over)
        {
            index ++ ;
            downloadAssetBundleNext();
        }
    }

    /// <summary>
    /// Marks the book as downloaded, closes the loading view and runs processDB. It then calls
    /// processAssignment with the user assignment type, the current formatDate2 string and a fixed
    /// id.
    /// </summary>
    public void finishDownload()
    {
		lessonDownloader = null;
		EkBookDetailBottom detailButtom = detailBottomBox.GetComponent<EkBookDetailBottom>();
		detailButtom.download.SetActive(false);
		ItemData bookItemData = EkBookDetailDataSourceMgr.Get.bookItemData;
		bookItemData.mDownloadStatus=BookDownloadStatus.Download;


		ElroLin.SceneManager.Instance.Close();

		processDB();

		//检查是否生成系统下载课程任务 确认ID完成日期下载记录表
		EkInitManager.Instance.processAssignment((int)Assignment.user,EkLessonExtraConstant.formatDate2(),"1509");
    }

	/// <summary>
	/// Starts the download chain after a loading job finishes. The optional message is shown only
	/// when bookUpdateList has entries; with none, the method goes straight to finishDownload.
	/// </summary>
	public void downloadBook(string message=null){
		

		//pro loadingbar
		LoadingJobData loadingjob4=new LoadingJobData(string.Empty);
		loadingjob4.PutExtra("message", "请稍等...");
		loadingjob4.finishedDelegate=delegate(List<object> arg1 , LoadingJobController arg2){

			if(EkInitManager.Instance.bookUpdateList.Count > 0){
				if(message!=null){
					EkDialogManager.Instance.showDialogPromptBox(message);
				}
				index = 0;
				downloadAssetBundleNext();
			}else{
				finishDownload();
			}
		};
		ElroLin.SceneManager.Instance.LoadingJob(loadingjob4);

	}

    /// <summary>
    /// Collects the lesson databases to load through checkSqlite. If none are needed, only the
    /// label is reset. Otherwise a loading job loads them: returned objects go to fileList for
    /// saving and decompressing, and an empty result resets the label and closes the loading view.
    /// </summary>
    public void processDB()
    {
        


		Debug.Log("data4");

		EkBookDetailBottom detailButtom = detailBottomBox.GetComponent<EkBookDetailBottom>();
		buyText.text = "解压缩资源中...";
		mList.Clear();
		assetBundles.Clear();
		fileList.Clear();

		checkSqlite();

		if(assetBundles.Count > 0){

		}else{

			buyText.text = "学习中";

			return;
		}



		LoadingJobData loadingJobData=new LoadingJobData(string.Empty);
		loadingJobData.PutExtra("message", "请稍等...");
		if(assetBundles.Count > 0){
			loadingJobData.assetBundles = assetBundles;
		}
		loadingJobData.finishedDelegate = delegate(List<object> obj , LoadingJobController job){
			if(obj.Count>0){
				fileList.AddRange(obj);
				processFileData();
			}else{

				buyText.text = "学习中";
				ElroLin.SceneManager.Instance.Close();
			}

		};
		ElroLin.SceneManager.Instance.LoadingJob(loadingJobData);
    }
        
    /// <summary>
    /// Starts the decompress chain at index 0, or finishes at once when there are no files.
    /// </summary>
    public void processFileData() {
        if (fileList.Count>0)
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
    /// Each TextAsset's bytes are saved as its name plus ".zip" and decompressed by
    /// EkFileSaveAndZip. The DecompressOver callback moves to the next file, and passing the last
    /// file calls processFileDone.
    /// </summary>
    private void processFileNext()
    {
        Debug.Log("processFileNext:" + index + "=" + fileList.Count);

        if (index < fileList.Count)
        {
            TextAsset textAsset = fileList[index] as TextAsset;
            string tempFileName = textAsset.name + ".zip";
            fileSaveAndZiper = EkFileSaveAndZip.SaveFile(textAsset.bytes, tempFileName, string.Empty, true);
            fileSaveAndZiper.aEvent = CallbackFileZiper;
        }
        else
        {
			processFileDone();
        }
    }

    /// <summary>
    /// Only DecompressError and DecompressOver change the flow; the other statuses are only logged.
    /// An error drops the job, closes the loading view and shows a prompt, which stops the chain
    /// before processFileDone, so the label keeps its decompressing text.
    /// </summary>
    private void CallbackFileZiper(FileSaveZipStatus initStatus) {
        this.fileStatus = initStatus;
        if (initStatus == FileSaveZipStatus.SaveStart)
        {
            Debug.Log("SaveStart");
        }
        if (initStatus == FileSaveZipStatus.Save)
        {
            Debug.Log("Save:"+fileSaveAndZiper.SaveProgress);
        }
        if (initStatus == FileSaveZipStatus.SaveOver)
        {
            Debug.Log("SaveOver");
        }
        if (initStatus == FileSaveZipStatus.DecompressStart)
        {
            Debug.Log("DecompressStart");
        }
        if (initStatus == FileSaveZipStatus.DecompressError)
        {
            Debug.Log("DecompressError");
            fileSaveAndZiper = null;
            ElroLin.SceneManager.Instance.Close();
            EkDialogManager.Instance.showDialogPromptBox("解压缩资源失败！");
        }
        if (initStatus == FileSaveZipStatus.DecompressOver)
        {
           index++;
           processFileNext();
        }
    }

    /// <summary>
    /// After all files are decompressed, the lesson's study data is reset through EkInitManager,
    /// the label returns to the studying state, and the loading view closes.
    /// </summary>
    private void processFileDone()
    {
		fileSaveAndZiper = null;
		ItemData bookItemData = EkBookDetailDataSourceMgr.Get.bookItemData;
		ek_system_lesson userLesson = bookItemData.mLesson as ek_system_lesson;
		EkInitManager.Instance.processResetLessonStudyData(userLesson);

		buyText.text = "学习中";
		ElroLin.SceneManager.Instance.Close();
    }

	/// <summary>
	/// Builds the sub-category view for the clicked second-level category. Each third-level child
	/// maps, by title, to a list of "thirdId=fourthId=title" strings, with fourthId 0 when it has
	/// no fourth-level children. For example, third id 7 with no children under titles "A" and "B"
	/// gives "7=0=AB". Duplicate third-level titles make Dictionary.Add throw.
	/// </summary>
	public void itemButtonClick(GameObject sender){
		EkItemBox itemBox=sender.GetComponent<EkItemBox>();
		ek_category_second lastCategory=itemBox.dataObject as ek_category_second;

		ek_category_third[] thirdCategoryArray= EkInitManager.Instance.BookQuery.SELECT<ek_category_third>("parentid",lastCategory.Id);

		if(thirdCategoryArray == null){
			return;
		}
		Dictionary<string,object> parentDataDic=new Dictionary<string, object>();
		for(int i=0;i<thirdCategoryArray.Length;i++){
			ek_category_third iThird=thirdCategoryArray[i];
			ek_category_four[] fourthCategoryArray= EkInitManager.Instance.BookQuery.SELECT<ek_category_four>("parentid",iThird.Id);
			List<string> foursList=new List<string>();
			if(fourthCategoryArray == null){
				string four0Str=""+iThird.Id+"="+"0"+"="+lastCategory.Title+iThird.Title;
				foursList.Add(four0Str);
			}else{
				for(int j=0;j<fourthCategoryArray.Length;j++){
					ek_category_four jFour=fourthCategoryArray[j];
					string four1Str =""+iThird.Id+"="+jFour.Id+"="+lastCategory.Title+iThird.Title+"-"+jFour.Title;
					foursList.Add(four1Str);
				}
			}

			parentDataDic.Add(iThird.Title,foursList);

		}

		// The old data is cleared before the refresh, and the scroll view is rebuilt before the
		// box is shown.
		EkSubCategoryDataSourceMgr.Get.thirdsData = null;
		EkSubCategoryDataSourceMgr.Get.foursDataDictionary = null;
		EkSubCategoryDataSourceMgr.Get.DoRefreshDataSource(thirdCategoryArray,parentDataDic);

		EkSubCategoryScrollView scrollView=EkSubCategoryDataSourceMgr.Get.gameObject.GetComponent<EkSubCategoryScrollView>();
		if(!EkSubCategoryDataSourceMgr.Get.isInit){
			EkSubCategoryDataSourceMgr.Get.isInit = true;
		}
		scrollView.initScrollView();

		EkSubCategory subCategory=EkSubCategoryDataSourceMgr.Get.gameObject.GetComponent<EkSubCategory>();
		subCategory.showSubCateBox();
	}

    public int ItemIndex {
		get { return mItemIndex; }
	}

	/// <summary>
	/// Sets this row's height while keeping its anchors; every SetItemData branch ends by calling
	/// it with the height it computed.
	/// </summary>
	public void OnExpandChanged(float height)
	{
		RectTransform r = this.gameObject.GetComponent<RectTransform>();
		r.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,height);
	}



    /// <summary>
    /// For each lesson of the book, ".sqlite" is removed from Sqlite1. For example, "abc.sqlite"
    /// gives "abc", checked at persistentDataPath/abc.sqlite and abc.zip. A leftover zip is always
    /// deleted, and a TextAsset named after the database is queued from the lesson's bundle unless
    /// the comment's skip applies. A null lesson list queues nothing.
    /// </summary>
    private void checkSqlite()
    {
		ItemData bookItemData = EkBookDetailDataSourceMgr.Get.bookItemData;
		List<EvroRo.ek_system_lesson> list = bookItemData.mBookLessonList as List<EvroRo.ek_system_lesson>;
		if (bookItemData.mBookLessonList == null)
        {
            return;
        }
        if (list.Count > 0)
        {
            for (int i = 0; i < list.Count; i++) 
            {
                EvroRo.ek_system_lesson item = list[i];
                string sqlite = item.Sqlite1.Replace(".sqlite", string.Empty);
                string path = Application.persistentDataPath + "/" + sqlite + ".sqlite";
                string zipstr = Application.persistentDataPath + "/" + sqlite + ".zip";
                if (File.Exists(zipstr))
                {
                    File.Delete(zipstr);
                }
                // An existing database is kept unless a download has just brought a newer one.
                if (File.Exists(path) && EkInitManager.Instance.bookUpdateList.Count == 0)
                {
                    continue;
                }
                AssetBundleData bundleData = new AssetBundleData(item.Assetbundle);
                bundleData.objName = sqlite;
                bundleData.type = typeof(TextAsset);
                this.assetBundles.Add(bundleData);
            }
        }
    }

    /// <summary>
    /// getBaseBundle returns "bundle|database". It returns true when nothing needs loading: the
    /// result is empty, the database exists, or a zip exists and is unzipped into the persistent
    /// folder. Otherwise it queues the bundle, records the zip name in mList and returns false.
    /// </summary>
    private bool checkBaseSqlite()
    {
		ItemData bookItemData = EkBookDetailDataSourceMgr.Get.bookItemData;
		EvroRo.ek_system_lesson userLesson = bookItemData.mLesson as EvroRo.ek_system_lesson;


        string bundle = EkInitManager.Instance.getBaseBundle(userLesson);
        if (string.IsNullOrEmpty(bundle))
        {
            return true;
        }
        string[] result = bundle.Split(new char[] { '|' });
        string sqlite = result[1];
        string assetbundle = result[0];
        string path = Application.persistentDataPath + "/" + sqlite + ".sqlite";
        if (File.Exists(path))
        {
            return true;
        }
        else
        {
            string zipfile = Application.persistentDataPath + "/" + sqlite + ".zip";
            string sqlitezip = sqlite + ".zip";
            if (File.Exists(zipfile))
            {
                path = Application.persistentDataPath + "/";
                EkInitManager.Instance.unzipFile(zipfile, path, 1, sqlitezip);
                return true;
            }
            AssetBundleData bundleData = new AssetBundleData(assetbundle);
            bundleData.objName = sqlite;
            bundleData.type = typeof(TextAsset);
            assetBundles.Add(bundleData);
            string key = bundleData.objName + ".zip";
            this.mList.Add(key);
        }
        return false;
    }

    /// <summary>
    /// Same check as checkBaseSqlite, but for the selected lesson's own Sqlite1 database and
    /// Assetbundle.
    /// </summary>
    private bool checkLessonSqlite()
    {
		ItemData bookItemData = EkBookDetailDataSourceMgr.Get.bookItemData;
		EvroRo.ek_system_lesson userLesson = bookItemData.mLesson as EvroRo.ek_system_lesson;

        string sqlite = userLesson.Sqlite1.Replace(".sqlite", string.Empty);
        string path = Application.persistentDataPath + "/" + sqlite + ".sqlite";
        if (File.Exists(path))
        {
            return true;
        }
        else
        {
            string zipfile = Application.persistentDataPath + "/" + sqlite + ".zip";
            string sqlitezip = sqlite + ".zip";
            if (File.Exists(zipfile))
            {
                path = Application.persistentDataPath + "/";
                EkInitManager.Instance.unzipFile(zipfile, path, 1, sqlitezip);
                return true;
            }
            AssetBundleData bundleData = new AssetBundleData(userLesson.Assetbundle);
            bundleData.objName = sqlite;
            bundleData.type = typeof(TextAsset);
            assetBundles.Add(bundleData);
            string key = bundleData.objName + ".zip";
            this.mList.Add(key);
        }
        return false;
    }

	/// <summary>
	/// While a download runs, it shows the downloader's progress and EkInitManager's bundle
	/// position, one-based, for example "(2 / 5)". The size text falls back to "0%" until Filesize
	/// is known. During decompression it only logs progress.
	/// </summary>
	void Update()
	{
        if (aStatus == AssetBundleInitalStatus.Start && lessonDownloader != null)
        {
			EkBookDetailBottom detailButtom = detailBottomBox.GetComponent<EkBookDetailBottom>();
			detailButtom.progressImage.fillAmount = lessonDownloader.Progress;
			detailButtom.downloadStatusText.text = "下载课程资源中("+(EkInitManager.Instance.downloadAssetBundleIndex+1)+" / "+EkInitManager.Instance.downloadAssetBundleCount+")";
			string strprogress = "0%";
			if (lessonDownloader.Filesize != null) {
				strprogress = lessonDownloader.Filesize + "  (" +lessonDownloader.SProgress + ")";
			}
			detailButtom.progressText.text = strprogress;
		}

        if (fileStatus == FileSaveZipStatus.DecompressStart && fileSaveAndZiper != null)
        {
            Debug.Log("fileSaveAndZiper Update:" + fileSaveAndZiper.Progress + "=" + fileSaveAndZiper.SProgress);
        }
    }
}
