/*
 * Runs one multiple-choice word quiz screen in Unity UI. It fits the layout to the screen height
 * minus the ad height, fills the answer buttons from the current BookData's candidate list, and
 * slides the prompt area, the answers and a four-button menu in and out. Awake lays out the
 * screen, fills the data for the difficulty and wires the shared purchase windows, and Start then
 * plays the intro animations. A click on an answer is scored by mWordId and updates coins, hearts
 * and lesson records. changeContent then animates everything out and either calls resetData for
 * the next word or shows the game-over screen. The remove, hint and skip buttons set buytype and
 * open one shared notice window, whose buy button spends coins according to buytype.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using EvroRo;
using ElroLin;
using CydeLin;
public class EkPlayModel0MainBox : MonoBehaviour {
	public GameObject box;

	public GameObject top;
	public GameObject middle;

	public Image mainImage;
	public Text mainMean;
	public Image mainMP3;

	/// <summary>
	/// There is one answer container per difficulty. processData hides all three and activates only
	/// the one chosen as currentSelectBox.
	/// </summary>
	public GameObject model0selectbox2;
	public GameObject model0selectbox3;
	public GameObject model0selectbox4;

	public GameObject menu;

	/// <summary>
	/// Set by processData: model0selectbox2, 3 or 4 for difficulty 1, 2 or 3. Every later scoring,
	/// reset and animation step reads its EkPlayModelSelectBox.itemList.
	/// </summary>
	public GameObject currentSelectBox;
	/// <summary>
	/// Set by processData from subskilltype: the parent of mainImage for 1, the parent of mainMean
	/// for 2, and mainMP3 itself for 3 or 9. showContent and changeContent move this object in and
	/// out.
	/// </summary>
	public GameObject currentTop;
	public GameObject rightandwrongbox;

	public GameObject targetcoin;

	/// <summary>
	/// Parameterless callback type. spawnCoin and changeContent take one to chain the next
	/// animation step after they finish.
	/// </summary>
	public delegate void FinishDelegate();
	FinishDelegate mFinishDone;
	public FinishDelegate FinishDone {
		get { return mFinishDone; }
		set { mFinishDone = value; }
	}
	public List<GameObject> itemList = new List<GameObject>();
	public List<GameObject> itemClearList = new List<GameObject>();
	/// <summary>
	/// processData sets this to 2, 3 or 4 for difficulty 1, 2 or 3.
	/// </summary>
	public int rowCount = 2;
	/// <summary>
	/// Filled by processData with item indexes as keys. Even indexes go here and odd indexes go to
	/// rightItemDictionary, so row r holds keys 2r and 2r+1.
	/// </summary>
	public Dictionary<int,GameObject> leftItemDictionary = new Dictionary<int, GameObject>();
	public Dictionary<int,GameObject> rightItemDictionary = new Dictionary<int, GameObject>();

	/// <summary>
	/// Only shown as the price text in the notice window by processPrompt. The purchase code
	/// deducts its own 50 or 80.
	/// </summary>
	int buycoin = 50;
	/// <summary>
	/// Pending purchase kind: 1 remove, 2 hint, 3 skip, and -1 for none. The menu buttons set it,
	/// and promptBuyButtonClick reads it and resets it to -1 once a purchase completes.
	/// </summary>
	int buytype = -1;
	/// <summary>
	/// Lives for the current round. A wrong answer lowers it, but never below 0. When changeContent
	/// sees 0, it ends the round and restores the value to 3.
	/// </summary>
	int heart = 3;
	/// <summary>
	/// Counts paid removes and hints on the current word. removeButtonClick and promptButtonClick
	/// read it to enable the buy button. resetData and the end of a round set it back to 0.
	/// </summary>
	int removecount = 0;
	/// <summary>
	/// Reset together with removecount and read by the same purchase limits.
	/// </summary>
	int promptcount = 0;

	public List<GameObject> targetCoinList = new List<GameObject>();

	void Awake()
	{
		Debug.Log ("EkPlayModel0MainBox awake");
		// Sets the shared animation speed and turns off automatic animation. The explicit MoveIn
		// and MoveOut calls in showContent, showMenu and changeContent start the moves instead.
		if (enabled) {
			GUIAnimSystem.Instance.m_GUISpeed = 4;
			GUIAnimSystem.Instance.m_AutoAnimation = false;
		}
		targetCoinList.Clear ();
		// processScreen must run first, because processData and initMenu compute their offset from
		// the middle height it sets.
		processScreen ();
		processData (EkLessonManager.Instance.subskilldifficultytype);
		// Registers the purchase-window listeners. It is reached only from Awake, so they are
		// added once per instance.
		processPrompt ();
	}

	void OnEnable()
	{
		// Each enable adds a listener. OnDisable removes them all, so enabling the object again
		// does not stack duplicate handlers.
		Button playMP3Button = mainMP3.gameObject.GetComponent<Button> ();
		playMP3Button.onClick.AddListener (delegate {
			mp3buttonClick ();
		});
	}

	void OnDisable()
	{
		Button playMP3Button = mainMP3.gameObject.GetComponent<Button> ();
		playMP3Button.onClick.RemoveAllListeners ();
	}

	/// <summary>
	/// Sizes the middle area for the screen. The total height needed is 120 + top height + select
	/// box height + 180 + 60. With that much room, the middle simply stretches. With room only
	/// without the 60 margin, it stretches and the leftover becomes layout spacing. Otherwise the
	/// middle shrinks by the ad height and the whole box is scaled down.
	/// </summary>
	public void processScreen()
	{
		RectTransform boxRect = box.GetComponent<RectTransform> ();
		VerticalLayoutGroup boxlayoutGroup = box.GetComponent<VerticalLayoutGroup> ();
		RectTransform topRect = top.GetComponent<RectTransform> ();
		RectTransform middleRect = middle.GetComponent<RectTransform> ();
		VerticalLayoutGroup middlelayoutGroup = middle.GetComponent<VerticalLayoutGroup> ();
		RectTransform menuRect = menu.GetComponent<RectTransform> ();
		RectTransform model0selectbox2Rect = model0selectbox2.GetComponent<RectTransform> ();

		Vector2 middleSize = middleRect.sizeDelta;
		// Converts the screen height into a 1080-wide reference space. For example, a 720x1280
		// screen gives 1280 * 1080 / 720 = 1920.
		float screenheight = Screen.height * 1080.0f/Screen.width;
		float screenheight1 =  screenheight - EkInitManager.Instance.getAdHeight ();
		Debug.Log ("screenheight11 :" + screenheight1 + "=" + boxRect.getSize ().y + "==" + Screen.height);
		Vector2 boxOffsetMin = boxRect.offsetMin;
		// Lifts the bottom edge of the box by the ad height, so the content sits above the ad.
		boxOffsetMin.y = EkInitManager.Instance.getAdHeight ();
		boxRect.offsetMin = boxOffsetMin;
        float space1 = 180;
		// For example, with a top height of 400 and a select box height of 600, the total is 120 +
		// 400 + 600 + 180 = 1300, then 1360 with the margin. A usable height of 1920 passes the
		// first test, and the middle becomes 1920 - 120 - 400 = 1400.
		float middleHeight = 120 + topRect.sizeDelta.y + model0selectbox2Rect.sizeDelta.y + space1;
        middleHeight = middleHeight + 60;
		Debug.Log("middleHeight:" + middleHeight);
		if (screenheight1 > middleHeight) {
			middleSize.y = screenheight1 - 120 - topRect.sizeDelta.y;
			middleRect.sizeDelta = middleSize;
		}else {
            middleHeight = middleHeight - 60;
			if (screenheight1 > middleHeight) {
				middleSize.y = screenheight1 - 120 - topRect.sizeDelta.y;
				// With a usable height of 1350 and the same sizes, 1350 is not above 1360 but is
				// above 1300. The middle becomes 830, and spacing = 830 - (600 + 180) = 50.
				middlelayoutGroup.spacing = middleSize.y - (model0selectbox2Rect.sizeDelta.y +space1 ) ;
				middleRect.sizeDelta = middleSize;
			}else {
				middleSize.y = middleSize.y - EkInitManager.Instance.getAdHeight ();
				middleRect.sizeDelta = middleSize;

				// Scales against a 1920 reference height. For example, a screen height of 1600
				// with an ad height of 100 gives 1500 / 1920 = 0.78125.
				float scale = (screenheight - EkInitManager.Instance.getAdHeight ()) / 1920.0f;
				Vector3 boxScale = new Vector3 (scale, scale, scale);
				boxRect.localScale = boxScale;
			}
		}
	}

	/// <summary>
	/// type is the difficulty: 1, 2 or 3 picks the select box. The method then fills the top prompt
	/// for subskilltype, gives each answer item a distinct random candidate, shifts and assigns
	/// slide directions, and finally enables the animations and builds the menu.
	/// </summary>
	public void processData(int type)
	{
		Debug.Log ("dddd processData:" + EkLessonManager.Instance.bookDataNewList.Count);
		model0selectbox2.SetActive (false);
		model0selectbox3.SetActive (false);
		model0selectbox4.SetActive (false);
		currentSelectBox = null;
		switch (type) {
		case 1:
			currentSelectBox = model0selectbox2;
			rowCount = 2;
			break;
		case 2:
			currentSelectBox = model0selectbox3;
			rowCount = 3;
			break;
		case 3:
			currentSelectBox = model0selectbox4;
			rowCount = 4;
			break;
		}

		BookData bookdata = EkLessonManager.Instance.currentBookData;
		if (EkLessonManager.Instance.subskilltype == 1) {
			currentTop = mainImage.gameObject.transform.parent.gameObject;
			// Sprites are cached on bookdata.mSprite after the first bundle load. If the bundle
			// returns null, processEnglishWordPicture is asked to supply the picture for mainImage
			// instead.
			if (bookdata.mSprite == null) {
				ek_book_word bookWord = bookdata.mCurrentData as ek_book_word;
				ek_system_lesson temLesson = EkLessonManager.Instance.bookItemData.mLesson as ek_system_lesson;
				if(!string.IsNullOrEmpty(bookdata.mPhotoName))
				{
					AssetBundleData abd = new AssetBundleData (temLesson.Assetbundle);
					abd.objName = bookdata.mPhotoName;
					abd.type = typeof(Sprite);
					AssetBundleManager.Instance.LoadAssetBundle(abd, delegate(System.Object obj) {
						if(obj != null)
						{
							bookdata.mSprite = obj;
							mainImage.sprite = obj as Sprite;
						}else
						{
							EkInitManager.Instance.processEnglishWordPicture(bookdata.mPhotoName,mainImage.gameObject);
						}
					}
					);
				}
			} else {
				mainImage.sprite = bookdata.mSprite as Sprite;
			}
		} else if (EkLessonManager.Instance.subskilltype == 2) {
			currentTop = mainMean.gameObject.transform.parent.gameObject;
			Debug.Log ("subskilltype:" + bookdata.mWord);
			mainMean.text = bookdata.mWord;
		}else if(EkLessonManager.Instance.subskilltype == 3 || EkLessonManager.Instance.subskilltype == 9)
		{
			currentTop = mainMP3.gameObject;
		}
		currentTop.SetActive (true);
		RectTransform middleRect = middle.GetComponent<RectTransform>();

		// The design height is 1350, so each item moves by the difference. For example, a middle
		// height of 1400 gives an offset of -50, and every item's anchored y drops by 50.
		float offset = 1350 - middleRect.sizeDelta.y;
		Debug.Log ("offset:" + offset);

		leftItemDictionary.Clear ();
		rightItemDictionary.Clear ();
		EkPlayModelSelectBox selectbox = currentSelectBox.GetComponent<EkPlayModelSelectBox>();
		List<BookData> bookshowlist = bookdata.mSelectData as List<BookData>;
		// Picks from a shuffled copy without replacement, so items never share a candidate.
		// mSelectData must hold at least as many entries as there are items; with fewer,
		// Random.Range(0, 0) returns 0 and indexing the empty list throws.
		List<BookData> shufflelist = JsonUtil.RandomSortList<BookData> (bookshowlist);
		List<BookData> templist = new List<BookData> ();
		for (int a = 0; a < selectbox.itemList.Count; a++) {
			GameObject tempitem = selectbox.itemList [a];
			int idx = UnityEngine.Random.Range (0, shufflelist.Count);
			BookData tempbookdata = shufflelist [idx];
			EkPlayModelItem modelitem = tempitem.GetComponent<EkPlayModelItem> ();
			modelitem.bookdata = tempbookdata;
			// Subskill types 1 and 3 show the word on each answer, and types 2 and 9 show
			// mSelectMean.
			if (EkLessonManager.Instance.subskilltype == 1 || EkLessonManager.Instance.subskilltype == 3) {
				modelitem.text.text = tempbookdata.mWord;
			}else if(EkLessonManager.Instance.subskilltype == 2 || EkLessonManager.Instance.subskilltype == 9)
			{
				modelitem.text.text = tempbookdata.mSelectMean;
			}
			Button button = tempitem.GetComponent<Button> ();
			// tempitem is declared inside the loop, so each closure captures its own item.
			// itemButtonClick reads the item's bookdata at click time, so later resetData calls
			// need no new listeners.
			button.onClick.AddListener (delegate {
				itemButtonClick (tempitem);
			});
			Button helpButton = modelitem.help.GetComponent<Button> ();
			helpButton.onClick.AddListener (delegate {
				helpButtonClick (tempitem);
			});
			modelitem.order = a;
			GEAnim modelanim = tempitem.GetComponent<GEAnim> ();
			// The animator stays disabled while the position is changed. It is enabled again only
			// after the layout group is turned off further down.
			modelanim.enabled = false;
			RectTransform modelrect = tempitem.GetComponent<RectTransform> ();
			Vector3 positionBoxOffset = modelrect.anchoredPosition;
			positionBoxOffset.y += offset;
			modelrect.anchoredPosition = positionBoxOffset;

			// For example, four items give left keys {0, 2} and right keys {1, 3}.
			if (a % 2 == 0) {
				leftItemDictionary.Add (a, tempitem);
			} else {
				rightItemDictionary.Add (a, tempitem);
			}
			shufflelist.RemoveAt (idx);

			templist.Add (tempbookdata);
		}

		// Stores the candidates in displayed order, so mSelectData lines up with itemList.
		bookdata.mSelectData = templist;
		// num is only logged.
		int num = Mathf.FloorToInt (rowCount/2.0f);
		Debug.Log ("num" + num);

			// Row a pairs left item 2a with right item 2a+1. The left item enters from the left
			// edge and the right item from the right edge, each after a + 0.5 seconds: row 0 at
			// 0.5 s, row 1 at 1.5 s. With an odd count, the last row has no right item, which the
			// ContainsKey check allows for.
			for (int a = 0; a < leftItemDictionary.Keys.Count; a++) {
				GameObject leftitem = leftItemDictionary [a * 2];
				GameObject rightitem = null;
				if(rightItemDictionary.ContainsKey(a * 2+1))
				{
					rightitem = rightItemDictionary [a * 2 + 1];
					GEAnim rightanim = rightitem.GetComponent<GEAnim> ();
					rightanim.m_MoveIn.MoveFrom = ePosMoveIn.From_RightScreenEdge;
					rightanim.m_MoveOut.MoveTo = ePosMoveOut.To_LeftScreenEdge;
				rightanim.m_MoveIn.Delay = Mathf.Abs (a) * 1f+0.5f;
				}

				GEAnim leftanim = leftitem.GetComponent<GEAnim> ();
				leftanim.m_MoveIn.MoveFrom = ePosMoveIn.From_LeftScreenEdge;
				leftanim.m_MoveOut.MoveTo = ePosMoveOut.To_RightScreenEdge;
			leftanim.m_MoveIn.Delay = Mathf.Abs (a) * 1f+0.5f;
			}
		VerticalLayoutGroup layoutGroup = currentSelectBox.GetComponent<VerticalLayoutGroup> ();
		// The layout group is disabled so it does not overwrite the shifted anchored positions the
		// animations start from.
		layoutGroup.enabled = false;
		currentSelectBox.SetActive (true);
		for (int a = 0; a < selectbox.itemList.Count; a++) {
			GameObject tempitem = selectbox.itemList [a];
			GEAnim modelanim = tempitem.GetComponent<GEAnim> ();
			modelanim.enabled = true;
		}
		initMenu ();
	}

	/// <summary>
	/// Shows the clicked item's word and meaning in the shared prompt window. Reset before MoveIn
	/// makes the window animation replay from its start each time.
	/// </summary>
	public void helpButtonClick(GameObject sender)
	{
		Image mask = EkEnglishWordDataSourceMgr.Get.mask.GetComponent<Image> ();
		mask.enabled = true;
		EkPlayModelItem item = sender.GetComponent<EkPlayModelItem> ();
		GameObject promptWindow = EkEnglishWordDataSourceMgr.Get.promptWindow;
		EkPlayModelItem buyItem = promptWindow.GetComponent<EkPlayModelItem> ();
		buyItem.promptContentText.text = item.bookdata.mWord + "\n" + item.bookdata.mMean;
		GAui promptWindowAnim = promptWindow.GetComponent<GAui> ();
		promptWindowAnim.Reset ();
		promptWindowAnim.MoveIn ();
	}

	/// <summary>
	/// Plays the current word's audio. The first play loads an AudioClip from the lesson's asset
	/// bundle and caches it in mENSound. If the load returns null, it falls back to playMP3FromWeb.
	/// With no cached clip and an empty mMP3Name, nothing plays.
	/// </summary>
	public void mp3buttonClick()
	{
		BookData bookdata = EkLessonManager.Instance.currentBookData;
		ItemData bookItemData = EkLessonManager.Instance.bookItemData;
		ek_system_lesson temLesson = bookItemData.mLesson as ek_system_lesson;

		if (bookdata.mENSound == null) {
			if(!string.IsNullOrEmpty(bookdata.mMP3Name))
			{
				AssetBundleData abd = new AssetBundleData (temLesson.Assetbundle);
				abd.objName = bookdata.mMP3Name;
				abd.type = typeof(AudioClip);
				AssetBundleManager.Instance.LoadAssetBundle(abd, delegate(System.Object obj) {
					if(obj != null)
					{
						bookdata.mENSound = obj;
						EkLessonManager.Instance.playMP3(bookdata.mENSound);
					}else
					{
						EkLessonManager.Instance.playMP3FromWeb(bookdata.mMP3Name,"demowordmp3");
					}
				}
				);
			}
		} else {
			EkLessonManager.Instance.playMP3(bookdata.mENSound);
		}
	}

	/// <summary>
	/// Scores the clicked answer by comparing mWordId with the current word. Both branches start
	/// changeContent after 0.2 s, which animates out and advances. Only the correct branch chains
	/// showContent and showMenu through spawnCoin's callback, while the wrong branch chains them
	/// through changeContent's callback via reShowContent.
	/// </summary>
	public void itemButtonClick(GameObject sender)
	{
		Debug.Log ("itemButtonClick");
		EkPlayModelItem modelitem = sender.GetComponent<EkPlayModelItem> ();

		BookData bookdata = EkLessonManager.Instance.currentBookData;
		bool isCorrect = false;
		if (bookdata.mWordId == modelitem.bookdata.mWordId) {
			modelitem.bg1.SetActive (true);
			mp3buttonClick ();
			StartCoroutine (spawnCoin (sender, delegate {
				StartCoroutine (showContent ());
				StartCoroutine (showMenu ());
			}));
			StartCoroutine (changeContent (0.2f));
			isCorrect = true;
			// A correct answer adds 5 to the session's studyCoin here. spawnCoin separately adds 5
			// to the stored UserActivity coins.
			EkEnglishWordDataSourceMgr.Get.studyCoin += 5;
			EkEnglishWordDataSourceMgr.Get.studyRight++;
		} else {
			EkLessonManager.Instance.playAudio("wrong");
			heart--;
			if (heart < 0) {
				heart = 0;
			}
			EkWordTitleBox titlebox = EkEnglishWordDataSourceMgr.Get.titlebox.GetComponent<EkWordTitleBox> ();
			// Hides life icons from the front. For example, with 3 icons and heart now 1, num = 2,
			// and icons 0 and 1 are hidden.
			int num = titlebox.lifeList.Count - heart;
			for(int a = 0;a < num;a ++)
			{
				GameObject life = titlebox.lifeList [a];
				life.SetActive (false);
			}
			modelitem.bg2.SetActive (true);
			// Highlights the correct answer so the player sees it before the screen moves out.
			processRight();
			StartCoroutine (changeContent (0.2f, delegate {
				StartCoroutine (reShowContent ());
			}));
			EkEnglishWordDataSourceMgr.Get.studyWrong++;
		}
		// Statistics are keyed by the current word, not the chosen one. The chosen word is passed
		// separately to updateLessonRecords.
		countRightOrWrong (bookdata.mWord, bookdata.mMean, isCorrect); 
		EkLessonManager.Instance.updateLessonRecords(bookdata,isCorrect,modelitem.bookdata.mWord);
	}

	/// <summary>
	/// Keeps a "right|wrong" tally per "word|meaning" key in the lesson manager. For example, an
	/// existing "2|1" with isright false becomes "2|2", and a first wrong answer creates "0|1".
	/// </summary>
	public void countRightOrWrong(string wordstr,string meanstr, bool isright)
	{
		string wordAndMeanStr = wordstr + "|" + meanstr;
		if (EkLessonManager.Instance.playRightOrWrongDictionary.ContainsKey (wordAndMeanStr)) {
			string playRecord = EkLessonManager.Instance.playRightOrWrongDictionary [wordAndMeanStr];
			string[] records = playRecord.Split (new char[1]{ '|' });
			int rightNum = int.Parse (records [0]);
			int wrongNum = int.Parse (records [1]);
			if (isright) {
				rightNum ++;
			} else {
				wrongNum ++;
			}
			string newRecord = rightNum + "|" + wrongNum;
			EkLessonManager.Instance.playRightOrWrongDictionary [wordAndMeanStr] = newRecord;
		} else {
			string newRecord = "0|1";
			if (isright) {
				newRecord = "1|0";
			}
			EkLessonManager.Instance.playRightOrWrongDictionary.Add (wordAndMeanStr, newRecord);
		}
	}

	/// <summary>
	/// Sets bg1 on the first item whose candidate matches the current word's mWordId.
	/// </summary>
	public void processRight()
	{
		BookData bookdata = EkLessonManager.Instance.currentBookData;
		EkPlayModelSelectBox selectbox = currentSelectBox.GetComponent<EkPlayModelSelectBox>();
		for (int a = 0; a < selectbox.itemList.Count; a++) {
			GameObject tempitem = selectbox.itemList [a];
			EkPlayModelItem modelitem = tempitem.GetComponent<EkPlayModelItem> ();
			if (bookdata.mWordId == modelitem.bookdata.mWordId) {
				modelitem.bg1.SetActive (true);
				break;
			}
		}
	}

	/// <summary>
	/// Spawns two coin effects 0.2 s apart inside the select box. Each flies toward the title bar's
	/// coin button through the SmoothMove on its first child and is destroyed after 0.6 s. The
	/// method then credits 5 coins, saves the user activity, and runs finish 0.2 s later.
	/// </summary>
	IEnumerator spawnCoin(GameObject sender,FinishDelegate finish = null)
	{
		EkWordTitleBox titleBox = EkEnglishWordDataSourceMgr.Get.titlebox.GetComponent<EkWordTitleBox> ();
		EkLessonManager.Instance.playAudio ("coin");
		for (int i = 0; i < 2; i++) {
			GameObject coin = Instantiate (targetcoin, currentSelectBox.transform.position, Quaternion.identity);
			coin.transform.SetParent (currentSelectBox.transform, false);
			coin.transform.SetAsLastSibling ();
			SmoothMove smoothMove = coin.transform.GetChild (0).GetComponent<SmoothMove> ();
			smoothMove.targetPos = titleBox.coinButton.gameObject.transform.position;
			coin.SetActive (true);
			Destroy (coin, 0.6f);
			yield return new WaitForSeconds (0.2f);
		}
		EkInitManager.Instance.UserActivity.Coin += 5;
		// Every coin or diamond change in this class sets Push to 1 before calling
		// updateData_ek_user_activity.
		EkInitManager.Instance.UserActivity.Push = 1;
		EkInitManager.Instance.updateData_ek_user_activity (EkInitManager.Instance.UserActivity);
		yield return new WaitForSeconds (0.2f);
		if (finish != null) {
			finish ();
			finish = null;
		}
	}

	/// <summary>
	/// Waits 0.2 s, then restarts the content and menu intros in parallel.
	/// </summary>
	public IEnumerator reShowContent()
	{
		yield return new WaitForSeconds (0.2f);
		StartCoroutine (showContent());
		StartCoroutine (showMenu ());
	}

	/// <summary>
	/// Replaces the game-over object with a fresh inactive copy of playgameover under wordPanel. It
	/// moves the title box to the last sibling so it draws on top, shows the life display again,
	/// and replays the intros.
	/// </summary>
	public void reShowContent2()
	{
		EkEnglishWordDataSourceMgr.Get.gameover.SetActive (false);
		Destroy(EkEnglishWordDataSourceMgr.Get.gameover);
		GameObject gameover = Instantiate (EkEnglishWordDataSourceMgr.Get.playgameover);
		gameover.transform.SetParent (EkEnglishWordDataSourceMgr.Get.wordPanel.transform, false);
		gameover.SetActive (false);
		EkEnglishWordDataSourceMgr.Get.gameover = gameover;
		EkEnglishWordDataSourceMgr.Get.titlebox.transform.SetAsLastSibling ();
		EkWordTitleBox titlebox = EkEnglishWordDataSourceMgr.Get.titlebox.GetComponent<EkWordTitleBox> ();
		titlebox.life.SetActive (true);
		StartCoroutine (showContent());
		StartCoroutine (showMenu ());
	}

	/// <summary>
	/// Advances to the next word unless isRestart is set. For example, new [A,B,C] with current A
	/// becomes new [B,C], old [A], current B. The next call leaves [C] with current C; because one
	/// entry is left, the next button hides and C also moves to old, so the new list is empty.
	/// Answering C then makes changeContent end the round.
	/// </summary>
	public void resetData(bool isRestart = false)
	{
		if (EkLessonManager.Instance.bookDataNewList.Count > 0 && !isRestart) {
			EkLessonManager.Instance.bookDataNewList.RemoveAt (0);
			EkLessonManager.Instance.bookDataOldList.Add (EkLessonManager.Instance.currentBookData);
			if (EkLessonManager.Instance.bookDataNewList.Count > 0) {
				EkLessonManager.Instance.currentBookData = EkLessonManager.Instance.bookDataNewList [0];
			}
			if (EkLessonManager.Instance.bookDataNewList.Count == 1) {
				EkPlayModelItem modelItem = menu.GetComponent<EkPlayModelItem> ();
				modelItem.nextButton.gameObject.SetActive (false);
				EkLessonManager.Instance.bookDataNewList.RemoveAt (0);
				EkLessonManager.Instance.bookDataOldList.Add (EkLessonManager.Instance.currentBookData);
			}
		}
		if (isRestart) {
			EkPlayModelItem modelItem = menu.GetComponent<EkPlayModelItem> ();
			// A restart shows the next button again, since reaching the last word hid it.
			modelItem.nextButton.gameObject.SetActive (true);
		}
		// Remove and hint limits apply per word.
		removecount = 0;
		promptcount = 0;

		BookData bookdata = EkLessonManager.Instance.currentBookData;
		// Refreshes only the prompt content. currentTop is kept from processData. For subskill
		// types 3 and 9, the audio is played later by showContent's AnimDone.
		if (EkLessonManager.Instance.subskilltype == 1) {
			if (bookdata.mSprite == null) {
				ek_book_word bookWord = bookdata.mCurrentData as ek_book_word;
				ek_system_lesson temLesson = EkLessonManager.Instance.bookItemData.mLesson as ek_system_lesson;
				if(!string.IsNullOrEmpty(bookdata.mPhotoName))
				{
					AssetBundleData abd = new AssetBundleData (temLesson.Assetbundle);
					abd.objName = bookdata.mPhotoName;
					abd.type = typeof(Sprite);
					AssetBundleManager.Instance.LoadAssetBundle(abd, delegate(System.Object obj) {
						if(obj != null)
						{
							bookdata.mSprite = obj;
							mainImage.sprite = obj as Sprite;
						}else
						{
							EkInitManager.Instance.processEnglishWordPicture(bookdata.mPhotoName,mainImage.gameObject);
						}
					}
					);
				}
			} else {
				mainImage.sprite = bookdata.mSprite as Sprite;
			}
		} else if (EkLessonManager.Instance.subskilltype == 2) {
			mainMean.text = bookdata.mWord;
		}
		EkPlayModelSelectBox selectbox = currentSelectBox.GetComponent<EkPlayModelSelectBox>();
		List<BookData> bookshowlist = bookdata.mSelectData as List<BookData>;
		List<BookData> shufflelist = JsonUtil.RandomSortList<BookData> (bookshowlist);
		List<BookData> templist = new List<BookData> ();
		Debug.Log ("resetData:" + selectbox.itemList.Count + "=" + shufflelist.Count + "=" + bookdata.mWord);
		// Repeats processData's random assignment without adding listeners. It also clears
		// isremove and the bg1 and bg2 highlights, and shows removeItem.box again to undo a
		// previous remove purchase.
		for (int a = 0; a < selectbox.itemList.Count; a++) {
			GameObject tempitem = selectbox.itemList [a];
			int idx = UnityEngine.Random.Range (0, shufflelist.Count);
			BookData tempbookdata = shufflelist [idx];
			EkPlayModelItem modelitem = tempitem.GetComponent<EkPlayModelItem> ();
			modelitem.isremove = false;
			modelitem.bookdata = tempbookdata;
			modelitem.bg1.SetActive (false);
			modelitem.bg2.SetActive (false);
			EkPlayModelRemoveItem removeItem = tempitem.GetComponent<EkPlayModelRemoveItem> ();
			removeItem.box.SetActive (true);
			if (EkLessonManager.Instance.subskilltype == 1 || EkLessonManager.Instance.subskilltype == 3) {
				modelitem.text.text = tempbookdata.mWord;
			}else if(EkLessonManager.Instance.subskilltype == 2 || EkLessonManager.Instance.subskilltype == 9)
			{
				modelitem.text.text = tempbookdata.mSelectMean;
			}
			modelitem.order = a;
			shufflelist.RemoveAt (idx);
			templist.Add (tempbookdata);
		}
		bookdata.mSelectData = templist;

	}

	// Use this for initialization
	void Start () {
		Debug.Log ("dddd Start");
		// The menu intro waits 0.3 s and the content intro 0.5 s, so the buttons appear first.
		StartCoroutine (showMenu ());
		StartCoroutine (showContent());
	}

	/// <summary>
	/// After 0.5 s, moves in the prompt and every answer item, then calls processPlayNext. For
	/// audio subskills, the word plays only once the prompt has finished moving in, using the same
	/// load, cache and web fallback as mp3buttonClick.
	/// </summary>
	public IEnumerator showContent()
	{
		yield return new WaitForSeconds (0.5f);
		Debug.Log ("dddd play model 0");
		BookData bookdata = EkLessonManager.Instance.currentBookData;
		GEAnim mainAnim = currentTop.GetComponent<GEAnim> ();
		if (EkLessonManager.Instance.subskilltype == 3 || EkLessonManager.Instance.subskilltype == 9) {
			mainAnim.AnimDone = delegate {
				ItemData bookItemData = EkLessonManager.Instance.bookItemData;
				ek_system_lesson temLesson = bookItemData.mLesson as ek_system_lesson;

				if (bookdata.mENSound == null) {
					if(!string.IsNullOrEmpty(bookdata.mMP3Name))
					{
						AssetBundleData abd = new AssetBundleData (temLesson.Assetbundle);
						abd.objName = bookdata.mMP3Name;
						abd.type = typeof(AudioClip);
						AssetBundleManager.Instance.LoadAssetBundle(abd, delegate(System.Object obj) {
							if(obj != null)
							{
								bookdata.mENSound = obj;
								EkLessonManager.Instance.playMP3(bookdata.mENSound);
							}else
							{
								EkLessonManager.Instance.playMP3FromWeb(bookdata.mMP3Name,"demowordmp3");
							}
						}
						);
					}
				} else {
					EkLessonManager.Instance.playMP3(bookdata.mENSound);
				}
			};
		}
		mainAnim.MoveIn (eGUIMove.SelfAndChildren);
		EkPlayModelSelectBox selectbox = currentSelectBox.GetComponent<EkPlayModelSelectBox>();
		for (int a = 0; a < selectbox.itemList.Count; a++) {
			GameObject tempitem = selectbox.itemList [a];
			GEAnim itemAnim = tempitem.GetComponent<GEAnim> ();
			// The last item's callback is replaced with an empty one. The advance-or-game-over
			// callback set by changeContent therefore does not run again when this item finishes
			// moving in.
			if (a == selectbox.itemList.Count - 1) {
				itemAnim.AnimDone = delegate {
				};
			}
			itemAnim.MoveIn (eGUIMove.SelfAndChildren);
		}
		EkLessonManager.Instance.processPlayNext ();
	}

	void Update()
	{
	}

	/// <summary>
	/// Shows the background with its circle, hides this quiz object, stores the result in issucess,
	/// and activates the game-over object.
	/// </summary>
	public void showGameOver(bool successorfailed)
	{
		GameObject background = EkEnglishWordDataSourceMgr.Get.background;
		EkBackground backgroundComponent = background.GetComponent<EkBackground> ();
		backgroundComponent.circle.SetActive(true);
		background.SetActive(true);
		this.gameObject.SetActive (false);
		EkPlayModelGameOver gameOver = EkEnglishWordDataSourceMgr.Get.gameover.GetComponent<EkPlayModelGameOver>();
		EkEnglishWordDataSourceMgr.Get.issucess = successorfailed;
		EkEnglishWordDataSourceMgr.Get.gameover.SetActive (true);
	}

	/// <summary>
	/// Wires the shared windows. The notice window gets buy and close. The prompt window gets
	/// close. The title coin button opens the exchange window. The exchange window gets its slider,
	/// close and buy handlers. The slider's range is the current diamond count.
	/// </summary>
	public void processPrompt()
	{
		GameObject prompt1 = EkEnglishWordDataSourceMgr.Get.promptWindow;
		GameObject prompt2 = EkEnglishWordDataSourceMgr.Get.promptNotice;
		EkPlayModelItem item1 = prompt1.GetComponent<EkPlayModelItem> ();
		EkPlayModelItem item2 = prompt2.GetComponent<EkPlayModelItem> ();
		item2.promptBuyText.text = buycoin.ToString ();
		item2.promptBuyButton.onClick.AddListener (delegate {
			promptBuyButtonClick(prompt2);
		});
		item2.promptCloseButton.onClick.AddListener (delegate {
			promtCloseButtonClick(prompt2);
		});
		item1.promptCloseButton.onClick.AddListener (delegate {
			promtCloseButtonClick(prompt1);
		});
		EkWordTitleBox titleBox = EkEnglishWordDataSourceMgr.Get.titlebox.GetComponent<EkWordTitleBox>();
		titleBox.coinButton.onClick.AddListener (delegate {
			coinButtonClick();
		});


		GameObject promptCoin = EkEnglishWordDataSourceMgr.Get.promptCoin;
		EkPlayModelItem item3 = promptCoin.GetComponent<EkPlayModelItem> ();
		item3.coinSlider.maxValue = EkInitManager.Instance.UserActivity.Diamond;
		item3.coinCloseButton.onClick.AddListener (delegate {
			promtCloseButtonClick(promptCoin);
		});
		item3.coinSlider.onValueChanged.AddListener (delegate(float a) {
			coinValueChanged (promptCoin);
		});
		item3.coinBuyButton.onClick.AddListener (delegate {
			coinBuyButtonClick();
		});

	}

	/// <summary>
	/// Opens the diamond-to-coin exchange at 0, with the diamond count as its maximum. The buy
	/// button is disabled when no diamonds remain.
	/// </summary>
	public void coinButtonClick()
	{
		EkLessonManager.Instance.playAudio ("subclick");
		Image mask = EkEnglishWordDataSourceMgr.Get.mask.GetComponent<Image> ();
		mask.enabled = true;
		GameObject buycoin = EkEnglishWordDataSourceMgr.Get.promptCoin;
		EkPlayModelItem item = buycoin.GetComponent<EkPlayModelItem> ();
		item.coinSlider.maxValue = EkInitManager.Instance.UserActivity.Diamond;
		item.coinInputField.text = "0";
		item.coinSlider.value = 0;
		item.maxText.text = EkInitManager.Instance.UserActivity.Diamond.ToString ();
		if (EkInitManager.Instance.UserActivity.Diamond <= 0) {
			item.coinBuyButton.interactable = false;
		} else {
			item.coinBuyButton.interactable = true;
		}
		GAui promptWindowAnim = buycoin.GetComponent<GAui> ();
		promptWindowAnim.Reset ();
		promptWindowAnim.MoveIn ();
	}

	public void coinBuyButtonClick()
	{
		EkLessonManager.Instance.playAudio ("coin");
		GameObject buycoin = EkEnglishWordDataSourceMgr.Get.promptCoin;
		EkPlayModelItem item = buycoin.GetComponent<EkPlayModelItem> ();
		// The field holds the slider value written by coinValueChanged.
		int num = int.Parse (item.coinInputField.text);
		// Spending more diamonds than owned resets the input to 0 and changes nothing.
		if (EkInitManager.Instance.UserActivity.Diamond - num < 0) {
			item.coinInputField.text = "0";
			item.coinSlider.value = 0;
			return;
		}
		// Each diamond gives 10 coins. For example, exchanging 3 of 10 diamonds adds 30 coins and
		// leaves 7 diamonds.
		EkInitManager.Instance.UserActivity.Coin += num * 10;
		EkInitManager.Instance.UserActivity.Diamond -= num;
		EkInitManager.Instance.UserActivity.Push = 1;
		EkInitManager.Instance.updateData_ek_user_activity (EkInitManager.Instance.UserActivity);
		// Refreshes the slider range, the max label and the buy button to match the new balance.
		item.coinSlider.maxValue = EkInitManager.Instance.UserActivity.Diamond;
		item.coinInputField.text = "0";
		item.coinSlider.value = 0;
		item.maxText.text = EkInitManager.Instance.UserActivity.Diamond.ToString ();
		if (EkInitManager.Instance.UserActivity.Diamond <= 0) {
			item.coinBuyButton.interactable = false;
		} else {
			item.coinBuyButton.interactable = true;
		}
	}

	/// <summary>
	/// Copies the slider value into the input field, which coinBuyButtonClick parses.
	/// </summary>
	public void coinValueChanged(GameObject sender)
	{
		EkPlayModelItem item = sender.GetComponent<EkPlayModelItem> ();
		item.coinInputField.text = item.coinSlider.value.ToString ();
	}

	/// <summary>
	/// Completes the pending purchase chosen by buytype. Remove and hint need 50 coins and skip
	/// needs 80. Each effect runs in the window's AnimDone, after the window has moved out. With
	/// buytype -1, only the click sound plays and the window stays open.
	/// </summary>
	public void promptBuyButtonClick(GameObject sender)
	{
		bool isnotenough = false;
		if (buytype == 1 || buytype == 2) {
			if (EkInitManager.Instance.UserActivity.Coin < 50) {
				isnotenough = true;
			}
		}
		if (buytype == 3) {
			if (EkInitManager.Instance.UserActivity.Coin < 80) {
				isnotenough = true;
			}
		}

		// Too few coins closes this window and then opens the diamond exchange instead.
		if (isnotenough) {
			GAui promptAnim = sender.GetComponent<GAui> ();
			promptAnim.AnimDone = delegate {
				coinButtonClick();
			};
			promptAnim.MoveOut ();
			return;
		}
		EkLessonManager.Instance.playAudio ("subclick");
		// Remove picks a random wrong answer not yet marked isremove. It marks that answer, gives
		// EkPlayModelRemoveItem its height, starts showFire, and deducts 50 coins.
		if (buytype == 1) {
			GAui promptAnim = sender.GetComponent<GAui> ();
			promptAnim.AnimDone = delegate {
				Debug.Log ("removeComplete");
				Image mask = EkEnglishWordDataSourceMgr.Get.mask.GetComponent<Image> ();
				mask.enabled = false;
				BookData bookdata = EkLessonManager.Instance.currentBookData;
				EkPlayModelSelectBox selectbox = currentSelectBox.GetComponent<EkPlayModelSelectBox>();
				List<GameObject> tempList = new List<GameObject> () ;
				for (int a = 0; a < selectbox.itemList.Count; a++) {
					GameObject tempitem = selectbox.itemList [a];
					EkPlayModelItem modelitem = tempitem.GetComponent<EkPlayModelItem> ();
					if (bookdata.mWordId != modelitem.bookdata.mWordId) {
						if(modelitem.isremove == false)
						{
							tempList.Add (tempitem);
						}
					}
				}

				if (tempList.Count > 0) {
					int idx = UnityEngine.Random.Range (0, tempList.Count);
					GameObject item = tempList [idx];
					EkPlayModelItem modelitem = item.GetComponent<EkPlayModelItem> ();
					modelitem.isremove = true;
					RectTransform feierRect = item.GetComponent<RectTransform> ();
					EkPlayModelRemoveItem removeItem = item.GetComponent<EkPlayModelRemoveItem> ();
					removeItem.height = feierRect.sizeDelta.y;
					removeItem.showFire ();
					removecount ++;
				}
				EkInitManager.Instance.UserActivity.Coin -= 50;
				EkInitManager.Instance.UserActivity.Push = 1;
				EkInitManager.Instance.updateData_ek_user_activity(EkInitManager.Instance.UserActivity);
				buytype = -1;
			};
			promptAnim.MoveOut ();
		}
		// Hint marks a random unmarked wrong answer and moves in that item's help element.
		// Clicking it runs helpButtonClick with that item's word and meaning. It also deducts 50
		// coins and increments removecount.
		if (buytype == 2) {
			GAui promptAnim = sender.GetComponent<GAui> ();
			promptAnim.AnimDone = delegate {
				Debug.Log ("removeComplete");
				Image mask = EkEnglishWordDataSourceMgr.Get.mask.GetComponent<Image> ();
				mask.enabled = false;
				BookData bookdata = EkLessonManager.Instance.currentBookData;
				EkPlayModelSelectBox selectbox = currentSelectBox.GetComponent<EkPlayModelSelectBox>();
				List<GameObject> tempList = new List<GameObject> () ;
				for (int a = 0; a < selectbox.itemList.Count; a++) {
					GameObject tempitem = selectbox.itemList [a];
					EkPlayModelItem modelitem = tempitem.GetComponent<EkPlayModelItem> ();
					if (bookdata.mWordId != modelitem.bookdata.mWordId) {
						if (modelitem.isremove == false) {
							tempList.Add (tempitem);
						} 
					}
				}

				if (tempList.Count > 0) {
					int idx = UnityEngine.Random.Range (0, tempList.Count);
					GameObject item = tempList [idx];
					EkPlayModelItem modelitem = item.GetComponent<EkPlayModelItem> ();
					modelitem.isremove = true;
					GAui itemAnim = modelitem.help.GetComponent<GAui> ();
					itemAnim.Reset ();
					itemAnim.MoveIn ();
					removecount ++;
				}
				EkInitManager.Instance.UserActivity.Coin -= 50;
				EkInitManager.Instance.UserActivity.Push = 1;
				EkInitManager.Instance.updateData_ek_user_activity(EkInitManager.Instance.UserActivity);
				buytype = -1;
			};
			promptAnim.MoveOut ();
		}

		// Skip highlights the correct answer and runs the same move-out and reshow chain as a
		// wrong answer, without losing a heart or recording statistics. It deducts 80 coins.
		if (buytype == 3) {
			GAui promptAnim = sender.GetComponent<GAui> ();
			promptAnim.AnimDone = delegate {
				Debug.Log ("removeComplete");
				Image mask = EkEnglishWordDataSourceMgr.Get.mask.GetComponent<Image> ();
				mask.enabled = false;
				BookData bookdata = EkLessonManager.Instance.currentBookData;
				GameObject rightitem = null;
				EkPlayModelSelectBox selectbox = currentSelectBox.GetComponent<EkPlayModelSelectBox>();
				for (int a = 0; a < selectbox.itemList.Count; a++) {
					GameObject tempitem = selectbox.itemList [a];
					EkPlayModelItem modelitem = tempitem.GetComponent<EkPlayModelItem> ();
					if (bookdata.mWordId == modelitem.bookdata.mWordId) {
						modelitem.bg1.SetActive (true);
						break;
					}
				}
				StartCoroutine (changeContent (0.2f, delegate {
					StartCoroutine(reShowContent());
				}));
				EkInitManager.Instance.UserActivity.Coin -= 80;
				EkInitManager.Instance.UserActivity.Push = 1;
				EkInitManager.Instance.updateData_ek_user_activity(EkInitManager.Instance.UserActivity);
				buytype = -1;
			};
			promptAnim.MoveOut ();
		}
	}

	/// <summary>
	/// Hides the shared mask only after the window has finished moving out.
	/// </summary>
	public void promtCloseButtonClick(GameObject sender)
	{
		EkLessonManager.Instance.playAudio ("subclick");
		GAui promptAnim = sender.GetComponent<GAui> ();
		promptAnim.AnimDone = delegate {
			Image mask = EkEnglishWordDataSourceMgr.Get.mask.GetComponent<Image> ();
			mask.enabled = false;
		};
		promptAnim.MoveOut ();
	}

	/// <summary>
	/// Shifts the four menu buttons by the same 1350-based offset processData applies to the items.
	/// It then disables the horizontal layout so the positions stick, enables the button animators
	/// and adds the click listeners.
	/// </summary>
	private void initMenu()
	{
		EkPlayModelItem modelItem = menu.GetComponent<EkPlayModelItem> ();
		RectTransform menuRect = menu.GetComponent<RectTransform> ();
		RectTransform middleRect = middle.GetComponent<RectTransform>();
		float offset = 1350 - middleRect.sizeDelta.y;

		RectTransform backRect = modelItem.backButton.gameObject.GetComponent<RectTransform> ();
		RectTransform removeRect = modelItem.removeButton.gameObject.GetComponent<RectTransform> ();
		RectTransform promptRect = modelItem.promptButton.gameObject.GetComponent<RectTransform> ();
		RectTransform nextRect = modelItem.nextButton.gameObject.GetComponent<RectTransform> ();
		Vector3 positionBoxOffset = backRect.anchoredPosition;
		positionBoxOffset.y += offset;
		backRect.anchoredPosition = positionBoxOffset;
		Vector3 positionBoxOffset2 = removeRect.anchoredPosition;
		positionBoxOffset2.y += offset;
		removeRect.anchoredPosition = positionBoxOffset2;
		Vector3 positionBoxOffset3 = promptRect.anchoredPosition;
		positionBoxOffset3.y += offset;
		promptRect.anchoredPosition = positionBoxOffset3;
		Vector3 positionBoxOffset4 = nextRect.anchoredPosition;
		positionBoxOffset4.y += offset;
		nextRect.anchoredPosition = positionBoxOffset4;
		HorizontalLayoutGroup layoutGroup = menu.GetComponent<HorizontalLayoutGroup> ();
		layoutGroup.enabled = false;
		menu.SetActive (true);
		GEAnim geanim1 = modelItem.backButton.gameObject.GetComponent<GEAnim> ();
		GEAnim geanim2 = modelItem.removeButton.gameObject.GetComponent<GEAnim> ();
		GEAnim geanim3 = modelItem.promptButton.gameObject.GetComponent<GEAnim> ();
		GEAnim geanim4 = modelItem.nextButton.gameObject.GetComponent<GEAnim> ();
		geanim1.enabled = true;
		geanim2.enabled = true;
		geanim3.enabled = true;
		geanim4.enabled = true;
		modelItem.backButton.onClick.AddListener (delegate {
			backButtonClick ();
		});
		modelItem.removeButton.onClick.AddListener (delegate {
			removeButtonClick ();
		});
		modelItem.promptButton.onClick.AddListener (delegate {
			promptButtonClick ();
		});
		modelItem.nextButton.onClick.AddListener (delegate {
			nextButtonClick ();
		});
	}

	/// <summary>
	/// Hands the tap to EkWordSceneController.OnTap.
	/// </summary>
	public void backButtonClick()
	{
		EkLessonManager.Instance.playAudio ("mainclick");
		EkWordSceneController scene = EkEnglishWordDataSourceMgr.Get.GetComponent<EkWordSceneController> ();
		scene.OnTap ();
	}

	public void removeButtonClick()
	{
		EkLessonManager.Instance.playAudio ("mainclick");
		// The notice window is shared by remove, hint and skip. buytype tells promptBuyButtonClick
		// which action a buy means.
		buytype = 1;
		GameObject prompt1 = EkEnglishWordDataSourceMgr.Get.promptNotice;
		EkPlayModelItem item1 = prompt1.GetComponent<EkPlayModelItem> ();
		item1.promptContentText.text = "删除一个错误的选项？";
		item1.promptBuyText.text = "50";
		bool isenable = true;
		// The buy button stays enabled only while isenable is still true. Difficulty 1 never
		// allows it. Difficulty 2 allows it only while removecount and promptcount are both not 1.
		// Difficulty 3 allows it until the two counts add up to 2.
		if (EkLessonManager.Instance.subskilldifficultytype == 1) {
			isenable = false;
		} else if (EkLessonManager.Instance.subskilldifficultytype == 2) {
			if (removecount == 1 || promptcount == 1) {
				isenable = false;
			}
		}else if(EkLessonManager.Instance.subskilldifficultytype == 3)
		{
			if(removecount + promptcount == 2)
			{
				isenable = false;
			}
		}
		if (!isenable) {
			item1.promptBuyButton.interactable = false;
		} else {
			item1.promptBuyButton.interactable = true;
		}
		Image mask = EkEnglishWordDataSourceMgr.Get.mask.GetComponent<Image> ();
		mask.enabled = true;
		GAui promptWindowAnim = prompt1.GetComponent<GAui> ();
		promptWindowAnim.Reset ();
		promptWindowAnim.MoveIn ();
	}

	public void promptButtonClick()
	{
		EkLessonManager.Instance.playAudio ("mainclick");
		// Uses the same difficulty limits as removeButtonClick.
		buytype = 2;
		GameObject prompt1 = EkEnglishWordDataSourceMgr.Get.promptNotice;
		EkPlayModelItem item1 = prompt1.GetComponent<EkPlayModelItem> ();
		item1.promptContentText.text = "对其中一个选项进行提示？";
		item1.promptBuyText.text = "50";
		bool isenable = true;
		if (EkLessonManager.Instance.subskilldifficultytype == 1) {
			isenable = false;
		} else if (EkLessonManager.Instance.subskilldifficultytype == 2) {
			if (removecount == 1 || promptcount == 1) {
				isenable = false;
			}
		}else if(EkLessonManager.Instance.subskilldifficultytype == 3)
		{
			if(removecount + promptcount == 2)
			{
				isenable = false;
			}
		}
		if (!isenable) {
			item1.promptBuyButton.interactable = false;
		} else {
			item1.promptBuyButton.interactable = true;
		}
		Image mask = EkEnglishWordDataSourceMgr.Get.mask.GetComponent<Image> ();
		mask.enabled = true;
		GAui promptWindowAnim = prompt1.GetComponent<GAui> ();
		promptWindowAnim.Reset ();
		promptWindowAnim.MoveIn ();
	}

	public void nextButtonClick()
	{
		EkLessonManager.Instance.playAudio ("mainclick");
		buytype = 3;
		GameObject prompt1 = EkEnglishWordDataSourceMgr.Get.promptNotice;
		EkPlayModelItem item1 = prompt1.GetComponent<EkPlayModelItem> ();
		// Skip is always allowed, whatever the difficulty or counters.
		item1.promptBuyButton.interactable = true;
		item1.promptContentText.text = "您确定要跳过这个单词?";
		item1.promptBuyText.text = "80";
		Image mask = EkEnglishWordDataSourceMgr.Get.mask.GetComponent<Image> ();
		mask.enabled = true;
		GAui promptWindowAnim = prompt1.GetComponent<GAui> ();
		promptWindowAnim.Reset ();
		promptWindowAnim.MoveIn ();
	}

	/// <summary>
	/// After the delay, moves out the menu, the prompt and every answer item. The last item's
	/// AnimDone then either ends the round or calls resetData and runs finish.
	/// </summary>
	IEnumerator changeContent(float time = 0.2f, FinishDelegate finish = null)
	{
		yield return new WaitForSeconds (time);
		EkPlayModelItem modelItem = menu.GetComponent<EkPlayModelItem> ();
		GEAnim geanim1 = modelItem.backButton.gameObject.GetComponent<GEAnim> ();
		GEAnim geanim2 = modelItem.removeButton.gameObject.GetComponent<GEAnim> ();
		GEAnim geanim3 = modelItem.promptButton.gameObject.GetComponent<GEAnim> ();
		GEAnim geanim4 = modelItem.nextButton.gameObject.GetComponent<GEAnim> ();
		geanim1.MoveOut (eGUIMove.SelfAndChildren);
		geanim2.MoveOut (eGUIMove.SelfAndChildren);
		geanim3.MoveOut (eGUIMove.SelfAndChildren);
		geanim4.MoveOut (eGUIMove.SelfAndChildren);
		GEAnim mainAnim = currentTop.GetComponent<GEAnim> ();
		mainAnim.MoveOut (eGUIMove.SelfAndChildren);
		EkPlayModelSelectBox selectbox = currentSelectBox.GetComponent<EkPlayModelSelectBox>();
		for (int a = 0; a < selectbox.itemList.Count; a++) {
			GameObject tempitem = selectbox.itemList [a];
			EkPlayModelItem modelitem = tempitem.GetComponent<EkPlayModelItem> ();
			GAui itemAnim = modelitem.help.GetComponent<GAui> ();
			GEAnim itemAnim2 = tempitem.GetComponent<GEAnim> ();
			if (a == selectbox.itemList.Count - 1) {
				itemAnim2.AnimDone = delegate {
					// The round ends when no new words remain or the hearts are gone. The result
					// is a win only if hearts remain.
					if (EkLessonManager.Instance.bookDataNewList.Count == 0 || heart == 0) {
						EkLessonManager.Instance.bookDataOldList.AddRange(EkLessonManager.Instance.bookDataNewList);
						// All words are pooled back into one shuffled list. For example, old [A,B]
						// with new [C] becomes new = shuffle of [A,B,C], and old is cleared.
						EkLessonManager.Instance.bookDataNewList = JsonUtil.RandomSortList<BookData> (EkLessonManager.Instance.bookDataOldList);
						Debug.Log("restart:" + EkLessonManager.Instance.bookDataNewList.Count);
						EkLessonManager.Instance.currentBookData = EkLessonManager.Instance.bookDataNewList [0];
						EkLessonManager.Instance.bookDataOldList.Clear ();
						removecount = 0;
						promptcount = 0;
						bool iswin = true;
						if(heart == 0)
						{
							iswin = false;
						}
						heart = 3;
						EkWordTitleBox titlebox = EkEnglishWordDataSourceMgr.Get.titlebox.GetComponent<EkWordTitleBox> ();
						titlebox.life.SetActive (false);
						// Restores every life icon that wrong answers hid, matching heart being
						// reset to 3.
						for(int i = 0;i < titlebox.lifeList.Count;i ++)
						{
							GameObject life = titlebox.lifeList [i];
							life.SetActive (true);
						}
						showGameOver(iswin);
					} else {
						resetData ();
						if (finish != null) {
							finish ();
							finish = null;
						}
					}
				};
			}
			itemAnim.MoveOut ();
			itemAnim2.MoveOut (eGUIMove.SelfAndChildren);
		}
	}

	/// <summary>
	/// After 0.3 s, moves in the back, remove, hint and skip buttons together.
	/// </summary>
	IEnumerator showMenu()
	{
		yield return new WaitForSeconds (0.3f);
		EkPlayModelItem modelItem = menu.GetComponent<EkPlayModelItem> ();
		GEAnim geanim1 = modelItem.backButton.gameObject.GetComponent<GEAnim> ();
		GEAnim geanim2 = modelItem.removeButton.gameObject.GetComponent<GEAnim> ();
		GEAnim geanim3 = modelItem.promptButton.gameObject.GetComponent<GEAnim> ();
		GEAnim geanim4 = modelItem.nextButton.gameObject.GetComponent<GEAnim> ();
		geanim1.MoveIn (eGUIMove.SelfAndChildren);
		geanim2.MoveIn (eGUIMove.SelfAndChildren);
		geanim3.MoveIn (eGUIMove.SelfAndChildren);
		geanim4.MoveIn (eGUIMove.SelfAndChildren);
	}
}
