/*
 * Builds and runs a word-to-meaning matching board. On Awake it raises the content area above the
 * ad height, then turns each entry of the lesson manager's removeDictionary, ordered by key, into
 * a row of item prefabs laid out across a 1080-wide line. The rows are stored in modelDictionary
 * by row index. Update attaches one stored row to contentbox about every 3.3 seconds. Clicks go
 * through itemButtonClick, which destroys, rewards and scores a matched pair. Once wordList is
 * empty, it shows the shared game-over UI held by the data source manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EvroRo;
using ElroLin;
using CydeLin;

public class EkPlayModel3MainBox : MonoBehaviour {
	public GameObject contentbox;
	public GameObject itembox1;
	public GameObject itembox2;
	public GameObject itembox3;
	public GameObject itembox4;
	public GameObject itembox5;
	public GameObject itembox6;
	public GameObject poof;
	/// <summary>
	/// Half the content box height, read after the ad offset is applied; new items are placed
	/// relative to it.
	/// </summary>
	private float pos;
	private float delaytime = 0.5f;
	/// <summary>
	/// Countdown in seconds to the next row spawn; starting at 0 makes the first Update spawn row 0
	/// at once.
	/// </summary>
	private float lastMissileAdded;
	/// <summary>
	/// Index of the last row attached; creatSpawn pre-increments, so -1 means the first call takes
	/// row 0.
	/// </summary>
	private int removeIndex = -1;
   
	/// <summary>
	/// Holds the pending first pick; itemButtonClick keeps it at zero or one entry.
	/// </summary>
	public List<GameObject> selectList = new List<GameObject>();
	/// <summary>
	/// Every item still on the board; only a match removes entries, and an empty list ends the
	/// game.
	/// </summary>
	public List<GameObject> wordList = new List<GameObject>();
	/// <summary>
	/// Rows keyed 0, 1, 2… in the order processData walks the sorted width keys.
	/// </summary>
	public Dictionary<int,List<GameObject>> modelDictionary = new Dictionary<int, List<GameObject>> ();

	public EkPlayModel3MainBox () {
	}

	/// <summary>
	/// processScreen runs first so the size read for pos reflects the raised bottom edge.
	/// </summary>
	void Awake() {
		processScreen ();
		RectTransform rt = contentbox.GetComponent<RectTransform>();
		pos = rt.getSize().y/2;
		processData ();
		Debug.Log ("screen:"+Screen.width+"= "+Screen.height);
	}
		
	public void processScreen() {
		Debug.Log ("processScreen");
		RectTransform rt = contentbox.GetComponent<RectTransform>();
		Vector2 rp = rt.offsetMin;
		// Sets the bottom offset to the ad height so content sits above the banner area.
		rp.y = EkInitManager.Instance.getAdHeight();     
		rt.offsetMin = rp;
	}

	public void processData() {
		int index = 0;
		int tempOrder = 0;
		removeIndex = -1;
		// Clears the game-over flag so itemButtonClick accepts clicks again.
		EkEnglishWordDataSourceMgr.Get.isgameover = false;
		wordList.Clear ();
		modelDictionary.Clear ();

		// Entries are ordered by key before being copied into a new dictionary that the loop
		// walks.
		var sortedDict = (from entry in EkLessonManager.Instance.removeDictionary orderby entry.Key ascending select entry)
		.ToDictionary(pair => pair.Key, pair => pair.Value);

		foreach(int awidthcount in sortedDict.Keys) {

			List<BookData> wordDataList = sortedDict [awidthcount];
			string totalWidthKey = "w=" + awidthcount;

			// Picks one of three layouts per row: 0 spreads the slack only after items, 1 randomly
			// before or after each item, 2 before each item; e.g. slack 200 with 3 items gives
			// 100, about 66.7 or 50 per gap.
			int t = UnityEngine.Random.Range(0,3);
			float screenWidth = EkLessonManager.Instance.widthDictionary [awidthcount];
			float blankSpacing = 0;
			List<GameObject> tempList = new List<GameObject> ();

			// Only rows narrower than 1080 get extra spacing; wider rows keep blankSpacing at 0.
			if (screenWidth < 1080) {
				float screenblank = 1080 - screenWidth;
				if (t == 0) {
					blankSpacing = screenblank / (wordDataList.Count-1);
				} else if (t == 1) {
					blankSpacing = screenblank / (wordDataList.Count);
				} else {
					blankSpacing = screenblank / (wordDataList.Count+1);
				}
			}

			Debug.Log ("screen:" + Screen.width + "= " + Screen.height + "=" + screenWidth);
			// Running left edge of the next item in this row.
			float tempStart = 5;
			for (int j = 0; j < wordDataList.Count; j++) {
				BookData abookdata = wordDataList [j];
				GameObject tempItembox = null;
				bool isWord = false;
				// An mRemoveOrder of "0" marks the word side; any other value shows the meaning,
				// and the prefab is chosen by that side's count.
				if (abookdata.mRemoveOrder.CompareTo ("0") == 0) {
					isWord = true;
					tempItembox = getInstantiateInstance (abookdata.mWordCount);
				} else {
					tempItembox = getInstantiateInstance (abookdata.mMeanCount);
				}
				GameObject tempModel = Instantiate(tempItembox);
				RectTransform rt = tempModel.GetComponent<RectTransform> ();
				EkPlayModelItem script = tempModel.GetComponent<EkPlayModelItem> ();
				EkPlayModelDropItem script2 = tempModel.GetComponent<EkPlayModelDropItem> ();
				script2.delaytime = 0f;
				script2.speed = -3;
				script.bookdata = abookdata;
				// Numbered across all rows, not per row, so itemButtonClick can tell whether the
				// same item was clicked twice.
				script.order = tempOrder++;
				tempModel.tag = "removeitem";
				if (isWord) {
					script.text.text = abookdata.mWord;
				} else {
					script.text.text = abookdata.mMean;
				}
				wordList.Add (tempModel);
				tempList.Add (tempModel);
				// The integer Random.Range excludes its maximum, so the colour indices run 1 to
				// 15.
				int a = UnityEngine.Random.Range(1,16);
				int b = UnityEngine.Random.Range(1,16);
				script.topImage.color = EkLessonExtraConstant.selectColor(a); 
				script.bottomImage.color = EkLessonExtraConstant.selectColor(b);
				Vector2 v = rt.anchoredPosition;        
				// Starts one item height above pos; e.g. content height 1600 gives pos 800, and a
				// 100-high item sits at y 900.
				v.y = pos + 1 * rt.sizeDelta.y;
				if (t == 0) {
					// x is the item centre: half its width plus a 5 margin past the left edge.
					// E.g. width 200 at tempStart 5 gives x 110. With spacing 100 the next
					// tempStart is 315.
					v.x =  rt.sizeDelta.x / 2 + 5 + tempStart;
					tempStart += rt.sizeDelta.x + 10 + blankSpacing;
				}
				if (t == 1) {
					var s = UnityEngine.Random.Range(0,2);
					if(s == 0) {
						tempStart += blankSpacing;
						v.x =  rt.sizeDelta.x / 2 + 5 + tempStart;
						tempStart += rt.sizeDelta.x + 10;
					} else {
						v.x =  rt.sizeDelta.x / 2 + 5 + tempStart;
						tempStart += rt.sizeDelta.x + 10 + blankSpacing;
					}
				}
				if (t == 2) {
					tempStart += blankSpacing;
					v.x =  rt.sizeDelta.x / 2 + 5 + tempStart;
					tempStart += rt.sizeDelta.x + 10;
				}
				rt.anchoredPosition = v;
				// Items stay without a parent until creatSpawn attaches their row to contentbox.
				tempModel.SetActive(true);
				Button b1 = tempModel.GetComponent<Button> ();
				// tempModel is declared inside the loop body, so each listener passes its own
				// item.
				b1.onClick.AddListener (() => itemButtonClick (tempModel));
			}
			modelDictionary.Add (index, tempList);
			index++;
		}
	}

	/// <summary>
	/// Destroys every item in wordList, iterating backwards; modelDictionary and selectList are
	/// left as they are.
	/// </summary>
	public void resetData() {
		if (wordList.Count > 0) {
			for (int i = wordList.Count - 1; i >= 0; i--) {
				GameObject tempModel = wordList [i];
				tempModel.transform.parent = null;
				Destroy (tempModel);
			}
		}
		wordList.Clear ();
	}

	/// <summary>
	/// Replaces the shared gameover object with a fresh inactive copy of playgameover under
	/// wordPanel. It then moves titlebox to the last sibling so it draws on top.
	/// </summary>
	public void reShowContent2() {
		EkEnglishWordDataSourceMgr.Get.gameover.SetActive (false);
		Destroy(EkEnglishWordDataSourceMgr.Get.gameover);
		GameObject tempModel = Instantiate (EkEnglishWordDataSourceMgr.Get.playgameover);
		tempModel.transform.SetParent (EkEnglishWordDataSourceMgr.Get.wordPanel.transform,false);
		tempModel.SetActive (false);
		EkEnglishWordDataSourceMgr.Get.gameover = tempModel;
		EkEnglishWordDataSourceMgr.Get.titlebox.transform.SetAsLastSibling ();
	}

	/// <summary>
	/// Maps a count to a prefab: up to 4 gives itembox1, 5 gives itembox2, 6–14 itembox3, 15–16
	/// itembox4, 17–20 itembox5, anything larger itembox6; e.g. 12 gives itembox3.
	/// </summary>
	public GameObject getInstantiateInstance(int count) {
		GameObject model = itembox6;
		if (count <= 4) {
			model = itembox1;
		} else if (count == 5) {
			model = itembox2;
		} else if (count >= 6 && count <= 14) {
			model = itembox3;
		} else if (count >= 15 && count <= 16) {
			model = itembox4;
		} else if (count >= 17 && count <= 20) {
			model = itembox5;
		} else {
			model = itembox6;
		}
		return model;
	}

	public void itemButtonClick(GameObject sender) {
		if (EkEnglishWordDataSourceMgr.Get.isgameover) {
			return;
		}
		EkPlayModelItem itemSelf = sender.GetComponent<EkPlayModelItem>();
		BookData bookdata = itemSelf.bookdata;
		bool isCorrect = false;
		// A second click either cancels the pending pick or tests it against this one.
		if (selectList.Count == 1) {
			GameObject firstGameObject = selectList [0];
			EkPlayModelItem script = firstGameObject.GetComponent<EkPlayModelItem> ();
			BookData bookdata2 = script.bookdata;
			// Clicking the already selected item deselects it.
			if (script.order == itemSelf.order) {
				script.border.SetActive (false);
				selectList.Clear ();
                EkLessonManager.Instance.playAudio("subclick");
			} else {
				// A match needs the same mWordId with different mRemoveOrder values, i.e. one word
				// card and one meaning card.
				if (bookdata2.mWordId == bookdata.mWordId && bookdata2.mRemoveOrder.CompareTo (bookdata.mRemoveOrder) != 0) {
					itemSelf.border.SetActive (true);
					RectTransform rt = firstGameObject.GetComponent<RectTransform> ();
					IceCrash (rt.position);
					RectTransform rt1 = sender.GetComponent<RectTransform>();
					IceCrash (rt1.position);
					selectList.Clear ();
					// Destroy takes effect at the end of the frame, so the references are still
					// valid for the list removals that follow.
					Destroy (firstGameObject);
					Destroy(sender);
					wordList.Remove (sender);
					wordList.Remove (firstGameObject);
					isCorrect = true;
					// A match awards 5 coins to both the session and the stored user activity,
					// which is then saved.
					EkEnglishWordDataSourceMgr.Get.studyCoin+=5;
					EkEnglishWordDataSourceMgr.Get.studyRight +=1;
					EkInitManager.Instance.UserActivity.Coin +=5;
					EkInitManager.Instance.UserActivity.Push = 1;
					EkInitManager.Instance.updateData_ek_user_activity (EkInitManager.Instance.UserActivity);
                    EkLessonManager.Instance.playAudio("coin");
					playWordMp3 (bookdata);
				} else {
					script.border.SetActive(false);
			        selectList.Clear ();
                    EkLessonManager.Instance.playAudio("wrong");
					EkEnglishWordDataSourceMgr.Get.studyWrong +=1;
				}
				// Right and wrong counts use the second-clicked item's word and meaning, while the
				// lesson record gets the first item's data.
				countRightOrWrong (bookdata.mWord,bookdata.mMean,isCorrect);
			    EkLessonManager.Instance.updateLessonRecords (bookdata2, isCorrect, bookdata.mWord);
			}
		} else {
			// The first pick is only highlighted and held until the next click.
			selectList.Add (sender);
			itemSelf.border.SetActive(true);
            EkLessonManager.Instance.playAudio("subclick");
		}
		// Runs after every click, so the last match triggers the game-over screen.
		checkAnswer ();
	}

	/// <summary>
	/// Plays a cached clip if one is present. Otherwise it loads the clip from the current lesson's
	/// asset bundle and caches it on the BookData, falling back to a web request when loading
	/// yields null. Nothing plays when mMP3Name is empty.
	/// </summary>
	public void playWordMp3(BookData abookdata) {
		ItemData aItemData = EkLessonManager.Instance.bookItemData;
		ek_system_lesson system = aItemData.mLesson as ek_system_lesson;
		ek_user_lesson user_lesson = aItemData.mUserLesson as ek_user_lesson;
		BookData bookdata = abookdata;
		if (bookdata.mENSound == null) {
			if (!string.IsNullOrEmpty (bookdata.mMP3Name)) {
				AssetBundleData data = new AssetBundleData (system.Assetbundle);
				data.objName = bookdata.mMP3Name;
				data.type = typeof(AudioClip);
				AssetBundleManager.Instance.LoadAssetBundle (data, new AssetBundleClient.FinishedDelegate ((System.Object obj) => {
					if (obj != null) {
						bookdata.mENSound = obj;
						EkLessonManager.Instance.playMP3(bookdata.mENSound);
					} else {
						EkLessonManager.Instance.playMP3FromWeb(bookdata.mMP3Name,"allenwordmp3");
					}
				}));
			}
		} else {
			EkLessonManager.Instance.playMP3 (bookdata.mENSound);
		}
	}

	/// <summary>
	/// Keeps a "right|wrong" string per "word|mean" key; e.g. "2|1" becomes "3|1" after a correct
	/// answer, and a new key starts at "1|0" or "0|1".
	/// </summary>
	public void countRightOrWrong(string wordstr,string meanstr,bool isright) {
		 string wordAndMeanKey = wordstr + "|" + meanstr;
		 if(EkLessonManager.Instance.playRightOrWrongDictionary.ContainsKey (wordAndMeanKey)) {
			string wrongOrRight = EkLessonManager.Instance.playRightOrWrongDictionary [wordAndMeanKey];
			string[] wrongorright = wrongOrRight.Split ('|');
			int right = int.Parse (wrongorright [0]);
			int wrong = int.Parse (wrongorright [1]);
			if (isright) {
				right +=1;
			} else {
				wrong +=1;
			}
			string redisString = right +"|" + wrong;
			EkLessonManager.Instance.playRightOrWrongDictionary [wordAndMeanKey] = redisString;
		} else {
			string temp = "0|1";
			if (isright) {
				temp = "1|0";
			} 
			EkLessonManager.Instance.playRightOrWrongDictionary.Add (wordAndMeanKey, temp);
		}
	}

	public void checkAnswer() {
		if (wordList.Count == 0) {
			showGameOver ();
		}
	}

	/// <summary>
	/// Marks the session successful, shows the background circle and coin bar, and hides the
	/// current model before showing the game-over object.
	/// </summary>
	public void showGameOver() {
        Debug.Log("EkPlayModel3MainBox showGameOver");
		GameObject background = EkEnglishWordDataSourceMgr.Get.background;
		EkBackground script = background.GetComponent<EkBackground> ();
		script.circle.SetActive (true);
		background.SetActive (true);
		EkPlayModelGameOver script1 = EkEnglishWordDataSourceMgr.Get.gameover.GetComponent<EkPlayModelGameOver> ();
		EkEnglishWordDataSourceMgr.Get.issucess = true;
		EkWordTitleBox script2 = EkEnglishWordDataSourceMgr.Get.titlebox.GetComponent<EkWordTitleBox> ();
		script2.coinbar.SetActive (true);
		if (EkEnglishWordDataSourceMgr.Get.currentModel != null) {
			EkEnglishWordDataSourceMgr.Get.currentModel.SetActive(false);
		}
		EkEnglishWordDataSourceMgr.Get.gameover.SetActive (true);
		EkEnglishWordDataSourceMgr.Get.hiddenModel ();
	}

	/// <summary>
	/// Spawns the poof effect under contentbox at the given world position and destroys it after
	/// one second.
	/// </summary>
	public void IceCrash(Vector3 pos) {
		GameObject tempModel = Instantiate (poof);
		RectTransform rt = tempModel.GetComponent<RectTransform> ();
		tempModel.transform.SetParent (contentbox.transform,false);
		rt.position = pos;
		Destroy (tempModel, 1f);
	}

	public void creatSpawn() {
		removeIndex++;
		// Past the last row nothing is attached, though removeIndex keeps rising on each call.
		if (removeIndex >= modelDictionary.Count) {
			return;
		}
		var rowList = modelDictionary [removeIndex];
		for (int i = 0; i < rowList.Count; i++) {
			GameObject tempModelBox = rowList [i];
			tempModelBox.transform.SetParent (contentbox.transform, false);
		}
	}

	void Start () {
	}

	void Update () {
		lastMissileAdded -= Time.deltaTime;
		// Once the countdown falls below one frame's time it resets to 3.3, so rows appear roughly
		// 3.3 seconds apart.
		if (lastMissileAdded < Time.deltaTime)
		{
			lastMissileAdded = 3.3f;
			creatSpawn ();
		}
	}
}
