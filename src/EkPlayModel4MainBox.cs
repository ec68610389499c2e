/*
 * Runs a word-pairing game in which word and meaning cards drop into a box in batches and the
 * player taps two cards to clear a matching pair. Awake reshuffles the lesson's entries, picks a
 * time budget from how many there are, fits the box, then starts a coroutine chain that spawns up
 * to eight cards per batch. Each spawned entry moves from EkLessonManager's new list to its old
 * list. When the new list empties, the countdown in Update starts. itemButtonClick keeps a
 * one-card selection; a correct pair awards coins and lowers itemCount, where zero shows success
 * and an expired clock shows failure.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ElroLin;
using EvroRo;

public class EkPlayModel4MainBox : MonoBehaviour
{
    public GameObject box;
    public GameObject leftwall;
    public GameObject rightwall;
    public GameObject topwall;
    public GameObject bottomwall;
    public GameObject selectitem1;
    public GameObject selectitem2;
    public GameObject selectitem3;
    public GameObject selectitem4;
    public GameObject poof;
    float gravityscale= 4;

    /// <summary>
    /// X positions in steps of 50 from -450 to 450; one is picked at random as each card's anchored
    /// x.
    /// </summary>
    public readonly float[] randomposArr = new float[] { -450, -400, -350, -300, -250, -200, -150, -100, -50, 0, 50, 100, 150, 200, 250, 300, 350, 400, 450 };
    /// <summary>
    /// Extra height added to each card's base y of 300 plus the current batch offset.
    /// </summary>
    public readonly float[] randomposYArr = new float[] { 0, 50, 100, 150, 200};
    /// <summary>
    /// Angles that are divided by 90 and written into the rotation's z component.
    /// </summary>
    public readonly float[] randomRotationArr = new float[] { -5, -15, -25, -30, -35, -45, -50, -55, -65, -70, -75, -82, 0, 5, 15, 20, 25, 35, 40, 45, 55, 60, 65, 70, 75, 85 };

    /// <summary>
    /// Holds at most one card waiting for its partner; the second tap always clears it.
    /// </summary>
    public List<GameObject> selectList = new List<GameObject>();
    /// <summary>
    /// Cards still in play; removeList drops matched pairs and resetData destroys all of them.
    /// </summary>
    public List<GameObject> wordList = new List<GameObject>();
    /// <summary>
    /// Also used as the number of seconds to wait before the countdown starts, e.g. if the last
    /// batch is the third, it is 2 at that point.
    /// </summary>
    int rowcount = 0;//已經有出現幾行物件

    /// <summary>
    /// Grows by 400 after each batch, so each new batch spawns 400 units above the previous one.
    /// </summary>
    float offsety = 0;


     /// <summary>
     /// Gives every card in a round its own id, which is how two taps on the same card are told
     /// apart.
     /// </summary>
     int order = 0;






    #region time
    public float time = 300f;//總時間
    public float m_RemainingTimeSeconds;//實際剩餘時間
    public bool istime=false;
    #endregion

    /// <summary>
    /// Starts at the total number of entries and drops by 2 on each match.
    /// </summary>
    private int itemCount = 0;

    /// <summary>
    /// When the old list has entries, any leftover new entries are appended to it, the whole set is
    /// shuffled back into the new list and the old list is emptied. This gives every entry one more
    /// pass in random order. An empty old list leaves the new list as it is.
    /// </summary>
    void Awake()
    {

        if (EkLessonManager.Instance.bookDataOldList.Count > 0)
        {
            if (EkLessonManager.Instance.bookDataNewList.Count > 0)
            {
                EkLessonManager.Instance.bookDataOldList.AddRange(EkLessonManager.Instance.bookDataNewList);
            }
            EkLessonManager.Instance.bookDataNewList = JsonUtil.RandomSortList(EkLessonManager.Instance.bookDataOldList);
            EkLessonManager.Instance.bookDataOldList.Clear();
        }

        GameObject titleboxparent = EkEnglishWordDataSourceMgr.Get.titlebox;
        EkWordTitleBox wordTitleBox = titleboxparent.GetComponent<EkWordTitleBox>();

        // Time budget by entry count: 40 entries give 210 s, 120 give 510 s, and 150 or more give
        // 630 s.
        if (EkLessonManager.Instance.bookDataNewList.Count < 50)
        {
            time = 210;
		}
		else if (EkLessonManager.Instance.bookDataNewList.Count < 100)
		{
            time = 330;
		}
		else if (EkLessonManager.Instance.bookDataNewList.Count < 150)
		{
            time = 510;
		}
		else
		{
            time = 630;
		}
        itemCount = EkLessonManager.Instance.bookDataNewList.Count;
        m_RemainingTimeSeconds = time;
        // Shows minutes and seconds; 210 gives "03:30".
        wordTitleBox.clockText.text = string.Format("{00:00}", (int)m_RemainingTimeSeconds / 60) + ":" + string.Format("{00:00}", (int)m_RemainingTimeSeconds % 60);

        processScreen();
        processData();
    }

    /// <summary>
    /// Raises the box's bottom edge to the height returned by getAdHeight, so cards settle above
    /// that strip.
    /// </summary>
    public void processScreen()
    {
        Debug.Log("processScreen");
        RectTransform rt = box.GetComponent<RectTransform>();
        Vector2 pos = rt.offsetMin;
        pos.y = EkInitManager.Instance.getAdHeight();
        rt.offsetMin = pos;
    }


    /// <summary>
    /// Clears any selection and restarts the card id counter before the first batch is spawned.
    /// </summary>
    public void processData()
    {
        selectList.Clear();//選擇列表
        order = 0;
        processNext();
    }

    /// <summary>
    /// Stops the batch chain once no entries remain.
    /// </summary>
    public void processNext()
    {
        if (EkLessonManager.Instance.bookDataNewList.Count > 0)
        {
            StartCoroutine(showData());
        }
    }

    /// <summary>
    /// Spawns one batch, waits 0.2 s, then calls processNext, so batches keep coming until the new
    /// list is empty. Each entry is removed as it is spawned, so it appears once per round.
    /// </summary>
    IEnumerator showData()
    {
        //不知道為什麼一定要加waitforsecond
        yield return new WaitForSeconds(0);//1會等一秒才生成
        // At most eight cards per batch; the last batch may have fewer.
        for (int i = 0; i < 8; i++)
        {
            if (EkLessonManager.Instance.bookDataNewList.Count == 0)
            {
                break;
            }

            int v = 0;
            v = UnityEngine.Random.Range(0, EkLessonManager.Instance.bookDataNewList.Count);//隨機選文字
            var bookdata = EkLessonManager.Instance.bookDataNewList[v];

            var isword = false;
            GameObject item = null;//使用哪一個模組
            // A remove order of "0" makes a word card sized by mWordCount; anything else makes a
            // meaning card sized by mMeanCount. A valid pair needs differing remove orders.
            if (bookdata.mRemoveOrder.CompareTo("0") == 0)  //0為以字面查詢字狀
            {
                isword = true;
                item = getInstantiateInstance(bookdata.mWordCount);
            }
            else
            {
                item = getInstantiateInstance(bookdata.mMeanCount);
            }

            GameObject tempModel = Instantiate(item);
            Rigidbody2D rd2D = tempModel.GetComponent<Rigidbody2D>();
            BoxCollider2D boxCollider2D = tempModel.GetComponent<BoxCollider2D>();
            RectTransform rectTransform = tempModel.GetComponent<RectTransform>();
            tempModel.transform.SetParent(box.transform, false);
            rd2D.mass = 10000;//這個值不能太大會導致破圖
            EkPlayModelItem playModelItem = tempModel.GetComponent<EkPlayModelItem>();
            playModelItem.bookdata = bookdata;
            tempModel.tag = "removeitem";//新增tag用來判斷是否要刪除物件
            playModelItem.isremove = false;
            // Post-increment gives cards the ids 0, 1, 2 and onward across all batches.
            playModelItem.order = order++;
            if (isword)
            {
                playModelItem.text.text = bookdata.mWord;
            }
            else
            {
                playModelItem.text.text = bookdata.mMean;
            }

            int c = 0;
            // The integer Range excludes its upper bound, so colour indices run from 1 to 15.
            c = UnityEngine.Random.Range(1, 16);
            playModelItem.icon.color = EkLessonExtraConstant.selectColor(c);

            Quaternion quaternion = rectTransform.localRotation;
            Vector2 pos = rectTransform.anchoredPosition;
            Vector2 size = rectTransform.sizeDelta;
            Vector2 boxsize = boxCollider2D.size;

            int q = 0;
            q = UnityEngine.Random.Range(100, 360);
            int p = 0;//position choose
            p = UnityEngine.Random.Range(0, randomposArr.Length);
            var xpos = randomposArr[p];


            int py = 0;//position choose  y
            py = UnityEngine.Random.Range(0, randomposYArr.Length);
            // Example: in the third batch, offsety is 800, so an extra height of 150 gives 300 +
            // 150 + 800 = 1250.
            var ypos = 300f + randomposYArr[py] + offsety;


            int rp = 0;//rotation position choose
            rp = UnityEngine.Random.Range(0, randomRotationArr.Length);
            // Example: -45 becomes -0.5.
            var rpos = randomRotationArr[rp] / 90f;
            quaternion.z = rpos;
            pos.x = xpos;
            pos.y = ypos;
            rectTransform.anchoredPosition = pos;
            rectTransform.localRotation = quaternion;
            wordList.Add(tempModel);
            Button btn = tempModel.GetComponent<Button>();
            // tempModel is declared inside the loop, so each listener passes its own card.
            btn.onClick.AddListener(() =>
            {
                this.itemButtonClick(tempModel);
            });
            // Index v is still valid here, because the list has not changed since the entry was
            // picked.
            EkLessonManager.Instance.bookDataNewList.RemoveAt(v);
            EkLessonManager.Instance.bookDataOldList.Add(bookdata);


        }

        yield return new WaitForSeconds(0.2f);

        // After the last entry spawns, waits rowcount seconds before enabling the countdown. The
        // updates below still run, but processNext then finds the list empty and stops.
        if (EkLessonManager.Instance.bookDataNewList.Count == 0)
        {
            float oktime = rowcount;
            yield return new WaitForSeconds(oktime);
            istime = true;
        }
        offsety += 400;
        rowcount++;
        processNext();
    }
    /// <summary>
    /// Detaches and destroys every card in wordList, then empties the list.
    /// </summary>
    public void resetData()
    {
        if (wordList.Count > 0)
        {
            for (int i = 0; i < wordList.Count; i++)
            {
                var item = wordList[i];
                item.transform.parent = null;
                Destroy(item);
            }
        }
        wordList.Clear();
    }

    /// <summary>
    /// Chooses a card prefab by character count: 4 or fewer gives the first, 5–12 the second, 13–16
    /// the third, and 17 or more the fourth.
    /// </summary>
    public GameObject getInstantiateInstance(int count)
    {
        var item = selectitem4;
        if (count <= 4)
        {
            item = selectitem1;
        }
        else if (count >= 5 && count <= 12)
        {
            item = selectitem2;
        }
        else if (count >= 13 && count <= 16)
        {
            item = selectitem3;
        }
        else
        {
            item = selectitem4;
        }
        return item;
    }


    /// <summary>
    /// A first tap selects a card and shows its border. Tapping the same card again deselects it.
    /// Tapping a different card is a match only when both share mWordId and differ in mRemoveOrder.
    /// A match destroys both cards and awards coins. Any other pair clears the selection and counts
    /// as wrong.
    /// </summary>
    public void itemButtonClick(GameObject sender)
    {
        EkPlayModelItem item = sender.GetComponent<EkPlayModelItem>();
        BookData itembookData = item.bookdata;
        bool v = false;//是否有做刪除(正確)
        if (selectList.Count == 1)
        {
            var firstobj = selectList[0];
            EkPlayModelItem tempItem = firstobj.GetComponent<EkPlayModelItem>();
            BookData firstbookData = tempItem.bookdata;
            // Compares by order because ids are unique per card.
            if (tempItem.order == item.order)
            {
                tempItem.border.SetActive(false);
                selectList.Clear();
                EkLessonManager.Instance.playAudio("subclick");
            }
            else
            {
                //如果wordid相同
                if (firstbookData.mWordId == itembookData.mWordId)
                {



                    //移除陣列
                    //如果removeorder 兩個不一樣
                    if (firstbookData.mRemoveOrder.CompareTo(itembookData.mRemoveOrder) != 0)
                    {
                        // Drops both cards from wordList by order before they are destroyed below.
                        removeList(item.order, tempItem.order);
                        //新增動畫
                        item.border.SetActive(true);
                        //爆炸動作
                        RectTransform firstRectTransform = firstobj.GetComponent<RectTransform>();
                        IceCrash(firstRectTransform.position);
                        RectTransform rectTransform = sender.GetComponent<RectTransform>();
                        IceCrash(rectTransform.position);
                        selectList.Clear();
                        Object.Destroy(firstobj);
                        Object.Destroy(sender);
                        // Reaching zero triggers the success screen at the end of this click.
                        itemCount -= 2;
                        v = true;


                        EkEnglishWordDataSourceMgr.Get.studyCoin += 5;
                        EkEnglishWordDataSourceMgr.Get.studyRight++;


                        EkInitManager.Instance.UserActivity.Coin += 5;
                        EkInitManager.Instance.UserActivity.Push = 1;
                        EkInitManager.Instance.updateData_ek_user_activity(EkInitManager.Instance.UserActivity);

                        EkLessonManager.Instance.playAudio("coin");
					    playWordMp3(itembookData);
				    }//同字但選到相同類型的物件
				    else
                    {
                        tempItem.border.SetActive(false);
                        selectList.Clear();
                        EkLessonManager.Instance.playAudio("wrong");
                        EkEnglishWordDataSourceMgr.Get.studyWrong++;
                    }

                }
                else
                {
                    tempItem.border.SetActive(false);
                    selectList.Clear();
                    EkLessonManager.Instance.playAudio("wrong");
                    EkEnglishWordDataSourceMgr.Get.studyWrong++;
                }
                // Runs only when the second tap is on a different card, so deselecting is never
                // scored. The tally uses the second card's word and meaning, while the lesson
                // record gets the first card's data.
                countRightOrWrong(itembookData.mWord, itembookData.mMean, v);
                EkLessonManager.Instance.updateLessonRecords(firstbookData, v, itembookData.mWord);
            }
        }
        else
        {
            //如果任擇的選項只有一個
            selectList.Add(sender);
            item.border.SetActive(true);
            EkLessonManager.Instance.playAudio("subclick");
        }

        // Checked on every tap, but the count changes only on a match.
        if (itemCount == 0)
        {
            showGameOver(true);
        }

    }

    /// <summary>
    /// Plays the cached clip when mENSound is set. Otherwise it loads the clip named by mMP3Name
    /// from the lesson's asset bundle and caches it on success. A null load falls back to playing
    /// by name from the web. Nothing plays when there is no clip and the name is empty.
    /// </summary>
    public void playWordMp3(BookData abookdata)
	{
        ItemData subjectItemData = EkLessonManager.Instance.bookItemData;
        var lesson = subjectItemData.mLesson as ek_system_lesson;
        ek_user_lesson userlesson = subjectItemData.mUserLesson as ek_user_lesson;
        var bookdata = abookdata;
        if (bookdata.mENSound == null)
        {
            if (!string.IsNullOrEmpty(bookdata.mMP3Name))
            {
                CydeLin.AssetBundleData data = new CydeLin.AssetBundleData(lesson.Assetbundle);
                data.objName = bookdata.mMP3Name;
                data.type = typeof(AudioClip);
                CydeLin.AssetBundleManager.Instance.LoadAssetBundle(data, delegate (object obj)
                {
                    if (obj != null)
                    {
                        bookdata.mENSound = obj;
                        EkLessonManager.Instance.playMP3(bookdata.mENSound);
                    }
                    else
                    {
                        EkLessonManager.Instance.playMP3FromWeb(bookdata.mMP3Name, "allenwordmp3");
                    }
                });
            }

        }
        else
        {
            EkLessonManager.Instance.playMP3(bookdata.mENSound);
        }
    }
    /// <summary>
    /// Keeps a "right|wrong" tally per "word|meaning" key. For example, "2|1" with a wrong answer
    /// becomes "2|2". A new key starts at "1|0" or "0|1".
    /// </summary>
    public void countRightOrWrong(string wordstr, string meanstr, bool isright)
    {
        string tempkey = wordstr + "|" + meanstr;
        if (EkLessonManager.Instance.playRightOrWrongDictionary.ContainsKey(tempkey))
        {
            string resultstr = EkLessonManager.Instance.playRightOrWrongDictionary[tempkey];
            string[] splitstr = resultstr.Split('|');
            int rightcount = int.Parse(splitstr[0]);
            int wrongcount = int.Parse(splitstr[1]);
            if (isright)
            {
                rightcount++;
            }
            else
            {
                wrongcount++;
            }
            string newvalue = rightcount + "|" + wrongcount;
            EkLessonManager.Instance.playRightOrWrongDictionary[tempkey] = newvalue;
        }
        else
        {
            string stringresult = "0|1";
            if (isright)
            {
                stringresult = "1|0";
            }
            EkLessonManager.Instance.playRightOrWrongDictionary.Add(tempkey, stringresult);
        }
    }

    /// <summary>
    /// Collects the matches first and removes them afterwards, so wordList is not changed while it
    /// is being iterated.
    /// </summary>
    public void removeList(int order1, int order2)
    {
        var removelist = new List<GameObject>();
        if (wordList.Count > 0)
        {
            for (int i = 0; i < wordList.Count; i++)
            {
                var item = wordList[i];
                EkPlayModelItem modelItem = item.GetComponent<EkPlayModelItem>();
                if (modelItem.order == order1 || modelItem.order == order2)
                {
                    removelist.Add(item);
                }

            }

        }
        if (removelist.Count > 0)
        {
            for (int j = 0; j < removelist.Count; j++)
            {
                var item = removelist[j];
                wordList.Remove(item);
            }
        }
    }

    /// <summary>
    /// Spawns the poof effect at the given world position inside the box and destroys it after one
    /// second.
    /// </summary>
    public void IceCrash(Vector3 pos)
    {
        GameObject instantiatePoof = Instantiate(poof);
        instantiatePoof.transform.SetParent(box.transform, false);
        instantiatePoof.GetComponent<RectTransform>().position = pos;

        Destroy(instantiatePoof, 1f);
    }

    /// <summary>
    /// Stores the outcome flag, shows the background circle, hides the current model and opens the
    /// game-over panel.
    /// </summary>
    public void showGameOver(bool successorfailed)
    {
        GameObject backgroundparent = EkEnglishWordDataSourceMgr.Get.background;
        EkBackground background = backgroundparent.GetComponent<EkBackground>();
        background.circle.SetActive(true);
        backgroundparent.SetActive(true);
        var gameOverScript = EkEnglishWordDataSourceMgr.Get.gameover.GetComponent<EkPlayModelGameOver>();
        EkEnglishWordDataSourceMgr.Get.issucess = successorfailed;
        if (EkEnglishWordDataSourceMgr.Get.currentModel != null)
        {
            EkEnglishWordDataSourceMgr.Get.currentModel.SetActive(false);
        }
        EkEnglishWordDataSourceMgr.Get.gameover.SetActive(true);
        EkEnglishWordDataSourceMgr.Get.hiddenModel();
    }

    void Start()
    {

    }

    /// <summary>
    /// Runs only after the last batch has spawned. It counts down, clamps at zero and updates the
    /// clock and the slider fraction; for example, 105 s left of 210 s gives 0.5.
    /// </summary>
    void Update()
    {
        if (istime)
        {

            GameObject titleboxparent = EkEnglishWordDataSourceMgr.Get.titlebox;
            EkWordTitleBox wordTitleBox = titleboxparent.GetComponent<EkWordTitleBox>();

            m_RemainingTimeSeconds -= Time.deltaTime;
            if (m_RemainingTimeSeconds < 0) { m_RemainingTimeSeconds = 0; }
            wordTitleBox.clockText.text = string.Format("{00:00}", (int)m_RemainingTimeSeconds / 60) + ":" + string.Format("{00:00}", (int)m_RemainingTimeSeconds % 60);


            float barValue = m_RemainingTimeSeconds / time;
            wordTitleBox.clockSlider.value = barValue;

            // Exact equality can hold because the value was clamped to 0 above.
            if (m_RemainingTimeSeconds == 0)
            {
                istime = false;
                showGameOver(false);
            }

        }
    }
}
