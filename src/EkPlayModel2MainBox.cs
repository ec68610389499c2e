/*
 * Runs one timed word-matching game: each round draws rowCount word entries from EkLessonManager,
 * turns each into a word tile and a meaning tile, and scatters them over one of several prebuilt
 * tile grids. The player taps two tiles, and a word and its own meaning disappear as a pair and
 * pay coins. A round ends when rightcount plus removecount reaches rowCount. changeContent then
 * animates everything out and either deals a fresh round through resetData or, once the pool is
 * spent or the clock hit zero, shows the game-over panel. Awake sizes the layout, deals the first
 * round and wires the prompt buttons, Start plays the entry animations, and Update runs the clock.
 * The menu buttons share one purchase prompt, and buytype records which purchase its buy button
 * will carry out.
 */
using System.Collections;
using System.Collections.Generic;
using CydeLin;
using ElroLin;
using EvroRo;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class EkPlayModel2MainBox : MonoBehaviour
{
    public GameObject playmodelitem;
    /// <summary>
    /// Panel whose bottom edge is raised by the ad height and whose height sets scale in
    /// processScreen.
    /// </summary>
    public GameObject box;
    public GameObject menu;
    /// <summary>
    /// Viewport that holds the tiles and parents the poof and coin effects; its height is scaled
    /// and shortened in processScreen, then read by processData and initMenu.
    /// </summary>
    public GameObject selectbox;
    /// <summary>
    /// Prebuilt grids for 3 to 9 pairs; processData picks one by rowCount, and every count from 9
    /// up shares itembox9.
    /// </summary>
    public GameObject itembox3;
    public GameObject itembox4;
    public GameObject itembox5;
    public GameObject itembox6;
    public GameObject itembox7;
    public GameObject itembox8;
    public GameObject itembox9;
    /// <summary>
    /// Scrolling content whose height processData sets to the tile stack's height or to the
    /// viewport's height, whichever is larger.
    /// </summary>
    public RectTransform contentRect;

    public List<GameObject> itemList = new List<GameObject>();

    /// <summary>
    /// Even-index tiles keyed by their index in the grid (0, 2, 4...); rightItemDictionary holds
    /// the odd ones. showContent and processData walk them as rows of a left tile and a right tile.
    /// </summary>
    public Dictionary<int, GameObject> leftItemDictionary = new Dictionary<int, GameObject>();
    public Dictionary<int, GameObject> rightItemDictionary = new Dictionary<int, GameObject>();


    /// <summary>
    /// Pairs per round; processData draws it from the difficulty, and the grid, clock length and
    /// end-of-round test all follow from it.
    /// </summary>
    public int rowCount = 3;

    /// <summary>
    /// Ratio of the box height to a 1920-unit reference height, applied to the viewport height.
    /// </summary>
    private float scale = 1;
    /// <summary>
    /// Stack height of all rows: rowCount*130 plus the spacing between them, e.g. 5 rows with space
    /// 60 gives 650+240 = 890.
    /// </summary>
    public float selectHeight;
    public GameObject leftpos;
    public GameObject rightpos;

    /// <summary>
    /// Price shown on the purchase prompt when processPrompt wires it; each menu button later
    /// writes its own price there.
    /// </summary>
    private int buycoin = 50;
    /// <summary>
    /// Purchase waiting for the prompt's buy button: 1 removes the selected pair, 2 adds a minute,
    /// 3 skips the round, -1 none. It is reset only inside the purchase's animation callback.
    /// </summary>
    private int buytype = -1;

    /// <summary>
    /// Holds at most one tile, the first of a pair still waiting for its partner; itemButtonClick
    /// clears it after every second tap.
    /// </summary>
    public List<GameObject> selectList = new List<GameObject>();

    /// <summary>
    /// Grid chosen for the current round; resetData, changeContent and the remove purchase all work
    /// on its tiles.
    /// </summary>
    public GameObject currentSelectBox;
    /// <summary>
    /// Pairs removed by buying; added to rightcount to decide whether the round is finished.
    /// </summary>
    private int removecount = 0;

    private int promptcount = 0;
    /// <summary>
    /// Coin prefab cloned twice per match by spawnCoin.
    /// </summary>
    public GameObject targetcoin;
    /// <summary>
    /// Burst prefab cloned over each matched tile by IceCrash and destroyed after one second.
    /// </summary>
    public GameObject poof;

    /// <summary>
    /// Pairs matched by tapping in this round.
    /// </summary>
    public int rightcount = 0;

    public int coincount = 0;
    /// <summary>
    /// Round length in seconds: 30 plus 5 per pair above 3, so 3 pairs give 30 and 15 pairs give
    /// 90; anything else gets 90.
    /// </summary>
    public float time = 30;
    /// <summary>
    /// Full length of the round, the denominator of the clock slider; buying time raises only
    /// m_RemainingTimeSeconds, not this.
    /// </summary>
    public float alltime = 30;
    /// <summary>
    /// Seconds left; Update counts it down and clamps it at 0, and changeContent tests it for
    /// exactly 0 to end the game.
    /// </summary>
    public float m_RemainingTimeSeconds;
    /// <summary>
    /// The clock runs only while this is true; showContent sets it, and Update clears it when the
    /// time runs out.
    /// </summary>
    public bool istime = false;
    
    public FinishDelegate FinishDone
    {
        get => mFinishDone;
        set => mFinishDone = value;
    }

    private FinishDelegate mFinishDone = null;
    /// <summary>
    /// processScreen must run before processData, since processData and its initMenu call read the
    /// viewport height that processScreen rescales.
    /// </summary>
    private void Awake()
    {
        processScreen();
        processData(EkLessonManager.Instance.subskilldifficultytype);
        processPrompt();
    }

    /// <summary>
    /// Fits the layout to the screen and the ad banner; scale and the new viewport height are read
    /// later by processData and initMenu.
    /// </summary>
    public void processScreen()
    {
        Debug.Log("processScreen");
        
        var recttransform = box.GetComponent<RectTransform>();
        var recttransform2 = selectbox.GetComponent<RectTransform>();

        var sizefilter = recttransform2.sizeDelta;
        var bgehenglishsize = contentRect.sizeDelta;

        var buttomheight = recttransform.getSize().y;
        // E.g. a box 1440 high gives scale 0.75.
        scale = buttomheight/1920;


        Debug.Log("screenheight11 :="+recttransform.getSize().y+"=="+EkInitManager.Instance.getAdHeight());

        var offset = recttransform.offsetMin;
        // Lifts the box's bottom edge by the ad height so the ad does not cover it.
        offset.y = EkInitManager.Instance.getAdHeight();
        recttransform.offsetMin = offset;

        // The viewport's height is scaled and then shortened by the ad height, e.g. 1500*0.75-100
        // = 1025.
        sizefilter.y = sizefilter.y*scale;
        sizefilter.y = sizefilter.y - EkInitManager.Instance.getAdHeight();
        recttransform2.sizeDelta = sizefilter;

    }

    /// <summary>
    /// Deals the first round: chooses the pair count and grid, sets the clock, draws the words,
    /// fills and positions the tiles, sets their slide-in timing and finally builds the menu.
    /// </summary>
    public void processData(int type)
    {
        // Random.Range with ints excludes its maximum, so type 1 gives 3 to 6 pairs, type 2 gives
        // 7 to 10 and type 3 gives 11 to 15; any other type leaves rowCount unchanged.
        switch (type)
        {
            case 1:
                rowCount = Random.Range(3, 7);
                break;
            case 2:
                rowCount = Random.Range(7, 11);
                break;
            case 3:
                rowCount = Random.Range(11, 16);
                break;
        }

        Debug.Log("processData2:"+rowCount+"="+type);
        // Gap between rows; each case below replaces it.
        var space = 35.0f;


        switch(rowCount)
        {
            case 3:
                currentSelectBox = itembox3;
                space = 80;
                time = 30;
                break;
            case 4:
                currentSelectBox = itembox4;
                space = 80;
                time = 35;
                break;
            case 5:
                currentSelectBox = itembox5;
                space = 60;
                time = 40;
                break;
            case 6:
                currentSelectBox = itembox6;
                space = 50;
                time = 45;
                break;
            case 7:
                currentSelectBox = itembox7;
                space = 50;
                time = 50;
                break;
            case 8:
                currentSelectBox = itembox8;
                space = 35;
                time = 55;
                break;
            case 9:
                currentSelectBox = itembox9;
                space = 35;
                time = 60;
                break;
            case 10:
                currentSelectBox = itembox9;
                space = 35;
                time = 65;
                break;
            case 11:
                currentSelectBox = itembox9;
                space = 35;
                time = 70;
                break;
            case 12:
                currentSelectBox = itembox9;
                space = 35;
                time = 75;
                break;
            case 13:
                currentSelectBox = itembox9;
                space = 35;
                time = 80;
                break;
            case 14:
                currentSelectBox = itembox9;
                space = 35;
                time = 85;
                break;
            case 15:
                currentSelectBox = itembox9;
                space = 35;
                time = 90;
                break;
            default:
                currentSelectBox = itembox9;
                space = 35;
                time = 90;
                break;
        }

        m_RemainingTimeSeconds = time;
        alltime = time;
        
        // Vertical shift applied to every tile, computed from the content and viewport heights
        // below.
        var pheight = 0.0f;
        selectHeight = rowCount*130 + (rowCount-1)*space;
        var recttransform2 = selectbox.GetComponent<RectTransform>();
        var sizefilter = recttransform2.sizeDelta;
        
        var bgehenglishsize = contentRect.sizeDelta;

        var old = bgehenglishsize.y;
        bgehenglishsize.y = selectHeight;
        // Short stacks fill the viewport and shift by the old content height minus the viewport
        // height, e.g. old 1600 and viewport 1025 give 575. Taller stacks keep their own height
        // and shift by half that difference plus 40, e.g. 327.5.
        if (selectHeight < sizefilter.y)
        {
            bgehenglishsize.y = sizefilter.y;
            pheight = old - sizefilter.y;
            
        }
        else
        {
            pheight = Mathf.Abs((old-sizefilter.y) / 2)+40;
        }
        
        
        contentRect.sizeDelta = bgehenglishsize;
        leftItemDictionary.Clear();
        rightItemDictionary.Clear();
        
        Debug.Log("processData2:"+EkLessonManager.Instance.bookDataNewList.Count+"="+EkLessonManager.Instance.bookDataOldList.Count);
        
        var bookdataList = new List<BookData>();
        // Each pass makes one pair: an entry is taken out of the new list, and the original and a
        // copy from copyBookData get mRemoveOrder "0" for the word side and "1" for the meaning
        // side. bookdataList ends with 2*rowCount entries.
        for (int index = 0; index < rowCount; index++)
        {
            // When the pool of unseen words runs dry, a random already-used word is put back, so
            // words repeat instead of the round coming up short.
            if (EkLessonManager.Instance.bookDataNewList.Count == 0)
            {
                var num = Random.Range(0, EkLessonManager.Instance.bookDataOldList.Count);
                var lbookdata = EkLessonManager.Instance.bookDataOldList[num];
                EkLessonManager.Instance.bookDataNewList.Add(lbookdata);
            }
            
            var num1 = Random.Range(0, EkLessonManager.Instance.bookDataNewList.Count);
            var abookdata = EkLessonManager.Instance.bookDataNewList[num1];
            var bbookdata = EkLessonManager.Instance.copyBookData(abookdata);
                abookdata.mRemoveOrder = "0";
                bbookdata.mRemoveOrder = "1";
            
            bookdataList.Add(abookdata);
            bookdataList.Add(bbookdata);
            
            EkLessonManager.Instance.bookDataNewList.RemoveAt(num1);
            
            // The drawn entry moves to the used list, which feeds later refills and the reshuffle
            // in changeContent.
            EkLessonManager.Instance.bookDataOldList.Add(abookdata);
            
        }
        
        EkPlayModelItem ekplaymodelitem;
        
        Debug.Log("processData2:"+rowCount+"="+bookdataList.Count);
        // No unseen words remain after this draw, so there is no later round to skip to and the
        // skip button is hidden.
        if (EkLessonManager.Instance.bookDataNewList.Count == 0)
        {
            ekplaymodelitem= menu.GetComponent<EkPlayModelItem>();
            ekplaymodelitem.nextButton.gameObject.SetActive(false);
            
        }
        
        EkPlayModelSelectBox ekplaymodelselectbox = currentSelectBox.GetComponent<EkPlayModelSelectBox>();
         
        // Each grid tile gets its index as order, which itemButtonClick uses to spot a second tap
        // on the same tile. Animations stay off while the tiles are filled and moved.
        for(int index=0;index<ekplaymodelselectbox.itemList.Count;index++)
        {
            GameObject itemTmp = ekplaymodelselectbox.itemList[index];
            var ekplaymodelitemTmp = itemTmp.GetComponent<EkPlayModelItem>();
            ekplaymodelitemTmp.order = index;
            var geatTmp = itemTmp.GetComponent<GEAnim>();
            geatTmp.enabled = false;
            var numtmp = 0;
            // Entries are dealt to tiles at random and removed once used; tiles beyond 2*rowCount
            // find the list empty and get no new entry.
            if (bookdataList.Count > 0)
            {
                numtmp = Random.Range(0, bookdataList.Count);
                var bookdata= bookdataList[numtmp];
                ekplaymodelitemTmp.bookdata = bookdata;
                var isword = false;
                if (bookdata.mRemoveOrder.CompareTo("0")==0)
                {
                    isword = true;
                }
                
                if (isword)
                {
                    ekplaymodelitemTmp.text.text = bookdata.mWord;
                }
                else
                {
                    ekplaymodelitemTmp.text.text = bookdata.mMean;
                }
            }

            var button = itemTmp.GetComponent<Button>();
            // itemTmp is declared inside the loop, so each listener captures its own tile.
            button.onClick.AddListener(()=>
            {
                itemButtonClick(itemTmp);
            });
            
            var itemrect = itemTmp.GetComponent<RectTransform>();

            var pos = itemrect.anchoredPosition;
            // Moves every tile by the same pheight computed above.
            pos.y = pos.y+pheight;
            itemrect.anchoredPosition = pos;
            
            // The largest grid serves 9 to 15 pairs, so it hides its tiles past the 2*rowCount in
            // use.
            if (rowCount>=9)
            {
                if (index>=(rowCount*2))
                {
                    itemTmp.SetActive(false);
                }
            }

            // Even tiles make the left column and slide in from the left edge; odd tiles make the
            // right column and slide in from the right.
            if (index%2==0)
            {
                geatTmp.m_MoveIn.MoveFrom = ePosMoveIn.From_LeftScreenEdge;
                leftItemDictionary.Add(index,itemTmp);
               
            }
            else
            {
                geatTmp.m_MoveIn.MoveFrom =ePosMoveIn.From_RightScreenEdge;
                rightItemDictionary.Add(index,itemTmp);
            }
            
            if (bookdataList.Count > 0)
            {
                bookdataList.RemoveAt(numtmp);
            }
            
            Debug.Log("processData3:"+index+"="+bookdataList.Count);
        }

        var halfnum = Mathf.FloorToInt(rowCount / 2.0f);
        
        Debug.Log("num"+halfnum);
        
        // Row index walks keys 0, 2, 4... of the left dictionary and pairs each with key index*2+1
        // on the right, when that exists.
        for (var index = 0; index < leftItemDictionary.Keys.Count; index++)
        {
         
            var itemleft = leftItemDictionary[index*2];
            
            if (rightItemDictionary.ContainsKey(index*2+1))
            {
                var itemright = rightItemDictionary[index*2+1];
                var geatTmpright = itemright.GetComponent<GEAnim>();
                geatTmpright.m_MoveIn.MoveFrom = ePosMoveIn.From_RightScreenEdge;
                // Right tiles leave toward the left edge and left tiles toward the right, so each
                // row crosses over on exit.
                geatTmpright.m_MoveOut.MoveTo = ePosMoveOut.To_LeftScreenEdge;

                // With 7 or more pairs every row animates together after 1.5 s; with fewer, rows
                // are staggered one second apart, starting at 0.5 s (row 2 at 2.5 s).
                if (rowCount >= 7)
                {
                    geatTmpright.m_MoveIn.Delay = 1.5f;
                    geatTmpright.m_MoveOut.Delay = 1.5f;
                }
                else
                {
                    geatTmpright.m_MoveIn.Delay = Mathf.Abs(index) * 1.0f + 0.5f; 
                    geatTmpright.m_MoveOut.Delay = Mathf.Abs(index) * 1.0f + 0.5f; 
                }
            }
            
            
            var geatTmpleft = itemleft.GetComponent<GEAnim>();
            
            geatTmpleft.m_MoveIn.MoveFrom = ePosMoveIn.From_LeftScreenEdge;
            geatTmpleft.m_MoveOut.MoveTo = ePosMoveOut.To_RightScreenEdge;

            if (rowCount >= 7)
            {
                geatTmpleft.m_MoveIn.Delay = 1.5f;
                geatTmpleft.m_MoveOut.Delay = 1.5f;
            }
            else
            {
                geatTmpleft.m_MoveIn.Delay = Mathf.Abs(index) * 1.0f + 0.5f; 
                geatTmpleft.m_MoveOut.Delay = Mathf.Abs(index) * 1.0f + 0.5f; 
            }
       
            
        }
        
        var grid = currentSelectBox.GetComponent<GridLayoutGroup>();
        // Disabling the grid layout stops it from repositioning the children, keeping the pheight
        // shift; it is turned off before the box is shown.
        grid.enabled = false;
        
        currentSelectBox.SetActive(true);
        
        // Animations are turned back on only once the box is active and every tile is configured.
        for(int index=0;index<ekplaymodelselectbox.itemList.Count;index++)
        {
            GameObject itemTmp = ekplaymodelselectbox.itemList[index];
            
            var geatTmp = itemTmp.GetComponent<GEAnim>();
            geatTmp.enabled = true;
        }

        initMenu();
    }

    /// <summary>
    /// Handles a tap on a tile. The first tap selects it; the second tap either cancels (same
    /// tile), clears a match, or counts a miss. Every second tap clears the selection.
    /// </summary>
    public void itemButtonClick(GameObject sender)
    {

        var ekmodelitem = sender.GetComponent<EkPlayModelItem>();
        var datainfo = ekmodelitem.bookdata;

        var sendbl = false;
        if (selectList.Count == 1)
        {
            var itemsource = selectList[0];

            var ekmodelitemsource = itemsource.GetComponent<EkPlayModelItem>();

            var datainfosource = ekmodelitemsource.bookdata;

            // A second tap on the selected tile just deselects it and records nothing.
            if (ekmodelitemsource.order == ekmodelitem.order)
            {
                ekmodelitemsource.bg1.SetActive(true);
                ekmodelitemsource.bg2.SetActive(false);
                selectList.Clear();
                EkLessonManager.Instance.playAudio("subclick");
                return;
            }
            
            // A match is the same word id with opposite sides, i.e. a word tile and its own
            // meaning tile; two tiles of the same side never match.
            if (datainfosource.mWordId==datainfo.mWordId && datainfosource.mRemoveOrder.CompareTo(datainfo.mRemoveOrder)!=0)
            {
                var recttransform = itemsource.GetComponent<RectTransform>();
                IceCrash(recttransform);

                var recttransform2 = sender.GetComponent<RectTransform>();
                IceCrash(recttransform2);
                
                selectList.Clear();

                var model = itemsource.GetComponent<EkPlayModelRemoveItem>();
                model.box.SetActive(false);
                
                var model2 = sender.GetComponent<EkPlayModelRemoveItem>();
                model2.box.SetActive(false);
                
                rightcount++;
                // Last pair of the round: changeContent starts after 0.2 s to clear the board and
                // deal the next round, while spawnCoin, when done, replays the entry animations
                // for it.
                if (rightcount + removecount == rowCount)
                {
                    StartCoroutine(spawnCoin(sender,()=> { StartCoroutine(showContent());
                        StartCoroutine(showMenu());}));
                    StartCoroutine(changeContent(0.2f));
                }
                else
                {
                    StartCoroutine(spawnCoin(sender));
                }

                sendbl = true;
                // Each match adds 5 to studyCoin, and spawnCoin separately adds 5 to the user's
                // saved coins.
                EkEnglishWordDataSourceMgr.Get.studyCoin += 5;
                EkEnglishWordDataSourceMgr.Get.studyRight++;
                playWordMp3(datainfo);
            }
            else
            {
                // A miss restores the first tile's normal background; the tile tapped second never
                // gets highlighted.
                ekmodelitemsource.bg1.SetActive(true);
                ekmodelitemsource.bg2.SetActive(false);
                selectList.Clear();
                
                EkEnglishWordDataSourceMgr.Get.studyWrong++;
                
                EkLessonManager.Instance.playAudio("wrong");
            }
            // Both outcomes are recorded under the tapped tile's word and meaning, and the lesson
            // record gets the first tile's entry.
            countRightOrWrong(datainfo.mWord, datainfo.mMean, sendbl);
            EkLessonManager.Instance.updateLessonRecords(datainfosource, sendbl, datainfo.mWord);
            
        }
        else
        {
            // First tap: remember the tile and swap to its highlighted background (bg2).
            selectList.Add(sender);
            ekmodelitem = sender.GetComponent<EkPlayModelItem>();
            ekmodelitem.bg1.SetActive(false);
            ekmodelitem.bg2.SetActive(true);
            
            EkLessonManager.Instance.playAudio("subclick");
        }
    }

    /// <summary>
    /// Plays the word's audio: a clip already cached on the entry plays directly; otherwise it is
    /// loaded from the lesson's asset bundle by mMP3Name and cached on success, with a web fallback
    /// when the bundle yields nothing. With no cached clip and no name, nothing plays.
    /// </summary>
    public void playWordMp3(BookData abookdata)
    {
        ItemData itemData1 = EkLessonManager.Instance.bookItemData;
        ek_system_lesson lessonData = itemData1.mLesson as ek_system_lesson;
        ek_user_lesson userLesson1 = itemData1.mUserLesson as ek_user_lesson;
        var bookdata = abookdata;
        if (bookdata.mENSound == null)
        {
            if (!string.IsNullOrEmpty(bookdata.mMP3Name))
            {
                AssetBundleData _abData = new AssetBundleData(lessonData.Assetbundle);
                _abData.objName = bookdata.mMP3Name;
                _abData.type = typeof(AudioClip);
                AssetBundleManager.Instance.LoadAssetBundle(_abData, obj =>
                {
                    if (obj != null)
                    {
                        bookdata.mENSound = obj;
                        EkLessonManager.Instance.playMP3(bookdata.mENSound);
                        
                    }
                    else
                    {
                        EkLessonManager.Instance.playMP3FromWeb(bookdata.mMP3Name,"allenwordmp3");
                       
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
    /// Keeps per-word tallies in EkLessonManager under the key "word|mean" with the value
    /// "right|wrong", e.g. "2|1" plus a miss becomes "2|2". A first sighting starts at "1|0" or
    /// "0|1".
    /// </summary>
    public void countRightOrWrong(string wordstr,string meanstr,bool isright)
    {
        var keystr = wordstr+"|"+meanstr;
        if (EkLessonManager.Instance.playRightOrWrongDictionary.ContainsKey(keystr))
        {
            var valuestr = EkLessonManager.Instance.playRightOrWrongDictionary[keystr];
            var valuestrs = valuestr.Split('|');
            var right = int.Parse(valuestrs[0]);
            var wrong = int.Parse(valuestrs[1]);
            if (isright)
            {
                right++;
            }
            else
            {
                wrong++;
            }

            var value = right + "|" + wrong;
            
            EkLessonManager.Instance.playRightOrWrongDictionary[keystr] = value;
        }
        else
        {
            var value = "0|1";

            if (isright)
            {
                value = "1|0";
            }
            
            EkLessonManager.Instance.playRightOrWrongDictionary.Add(keystr, value);
        }
    }

    /// <summary>
    /// Plays a one-second burst over a tile. The clone is anchored and pivoted at its top-left,
    /// parented to the viewport without keeping world position, then put at the tile's world
    /// position.
    /// </summary>
    public void IceCrash(RectTransform recttransform)
    {

        var pos = recttransform.position;
        
        var size = recttransform.sizeDelta;

        var poofobj = Instantiate(poof);
        var recttransform2 = poofobj.GetComponent<RectTransform>();

        recttransform2.anchorMin = new Vector2(0, 1);
        recttransform2.anchorMax = new Vector2(0, 1);
        recttransform2.pivot = new Vector2(0, 1);
        
        Debug.Log("IceCrash："+size.x+"="+recttransform2.sizeDelta.x);
        
        poofobj.transform.SetParent(selectbox.transform,false);

        recttransform2.position = pos;
        
        var pos2 = recttransform2.localPosition;

        // Centers the burst horizontally on the tile: a 300-wide tile and a 200-wide burst shift
        // it by 50.
        pos2.x = pos2.x + (size.x/2-recttransform2.sizeDelta.x/2);
        
        recttransform2.localPosition = pos2;
        
        

        Destroy(poofobj,1);
    }

    /// <summary>
    /// Flies two coins, 0.1 s apart, from the viewport to the title bar's coin button, then saves 5
    /// more coins to the user's record. finish runs once, about 0.4 s after the start.
    /// </summary>
    private IEnumerator spawnCoin(GameObject sender,FinishDelegate finish = null)
    {
        EkWordTitleBox titlebox = EkEnglishWordDataSourceMgr.Get.titlebox.GetComponent<EkWordTitleBox>();
        
        EkLessonManager.Instance.playAudio("coin");
        
        
        for (int index = 0; index < 2; index++)
        {
         
            GameObject coin = Instantiate(targetcoin, selectbox.transform.position, Quaternion.identity);
            coin.transform.SetParent(selectbox.transform, false);
            // Last sibling draws the coin above the tiles.
            coin.transform.SetAsLastSibling();
            SmoothMove smoothMove = coin.transform.GetChild(0).GetComponent<SmoothMove>();
            smoothMove.targetPos = titlebox.coinButton.gameObject.transform.position;
            coin.SetActive(true);
            
            Destroy(coin,0.6f );
            
            yield return new WaitForSeconds(0.1f);
        }

        EkInitManager.Instance.UserActivity.Coin += 5 ;
        EkInitManager.Instance.UserActivity.Push = 1;
        EkInitManager.Instance.updateData_ek_user_activity(EkInitManager.Instance.UserActivity);
        
        yield return new WaitForSeconds(0.2f);
        if (finish != null)
        {
            finish();
            finish = null;
        }
    }

    /// <summary>
    /// Replays the tile and menu entry animations after 0.2 s; the remove and skip purchases hand
    /// it to changeContent as its finish callback.
    /// </summary>
    public IEnumerator reShowContent()
    {
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(showContent());
        StartCoroutine(showMenu());
    }

    /// <summary>
    /// Swaps the game-over panel for a fresh inactive copy of the prefab, brings the title bar back
    /// in front, shows the clock again and replays the entry animations.
    /// </summary>
    public void reShowContent2()
    {
        EkEnglishWordDataSourceMgr.Get.gameover.SetActive(false);
        Destroy(EkEnglishWordDataSourceMgr.Get.gameover);
        
        var gameover = Instantiate(EkEnglishWordDataSourceMgr.Get.playgameover);
        gameover.transform.SetParent(EkEnglishWordDataSourceMgr.Get.wordPanel.transform, false);
        gameover.SetActive(false);
        
        EkEnglishWordDataSourceMgr.Get.gameover = gameover;
        
        EkEnglishWordDataSourceMgr.Get.titlebox.transform.SetAsLastSibling();

        EkWordTitleBox ewtb = EkEnglishWordDataSourceMgr.Get.titlebox.GetComponent<EkWordTitleBox>();
        ewtb.clockbar.SetActive(true);
        
        StartCoroutine(showContent());
        StartCoroutine(showMenu());
    }

    /// <summary>
    /// Reactivates every tile of the current grid and the grid itself one frame-sized wait later.
    /// </summary>
    private IEnumerator processNext()
    {
        yield return new WaitForSeconds(0.001f);
        var selectbox = currentSelectBox.GetComponent<EkPlayModelSelectBox>();
         
        for(int index=0;index<selectbox.itemList.Count;index++)
        {
            GameObject itemTmp = selectbox.itemList[index];
            itemTmp.SetActive(true);
        }

        currentSelectBox.SetActive(true);
    }
    
    /// <summary>
    /// Deals a new round into the same grid without redoing layout, animation timing or listeners;
    /// the draw matches processData. It also zeroes the round counters, the selection and the
    /// clock, and restores each tile's box, removal flag and unselected background.
    /// </summary>
    public void resetData(bool isRestart = false)
    {
        var bookdataList = new List<BookData>();
        
        for (int index = 0; index < rowCount; index++)
        {
            
            if (EkLessonManager.Instance.bookDataNewList.Count == 0)
            {
                var num = Random.Range(0, EkLessonManager.Instance.bookDataOldList.Count);
                var lbookdata = EkLessonManager.Instance.bookDataOldList[num];
                EkLessonManager.Instance.bookDataNewList.Add(lbookdata);
            }
            
            var num1 = Random.Range(0, EkLessonManager.Instance.bookDataNewList.Count);
            var abookdata = EkLessonManager.Instance.bookDataNewList[num1];
            var bbookdata = EkLessonManager.Instance.copyBookData(abookdata);
                abookdata.mRemoveOrder = "0";
                bbookdata.mRemoveOrder = "1";
            
            bookdataList.Add(abookdata);
            bookdataList.Add(bbookdata);
            
            EkLessonManager.Instance.bookDataNewList.RemoveAt(num1);
            
            EkLessonManager.Instance.bookDataOldList.Add(abookdata);
            
        }
        
        
        
        if (EkLessonManager.Instance.bookDataNewList.Count == 0)
        {
            var ekplaymodelitem = menu.GetComponent<EkPlayModelItem>();
            ekplaymodelitem.nextButton.gameObject.SetActive(false);
            
        }

        // Both counters must return to 0, or the end-of-round test rightcount + removecount ==
        // rowCount would fire early or never.
        removecount = 0;
        promptcount = 0;
        rightcount = 0;
        selectList.Clear();

        m_RemainingTimeSeconds = time;
        alltime = time;
        
        var ekplaymodelselectbox = currentSelectBox.GetComponent<EkPlayModelSelectBox>();
        
        
        for(int index=0;index<ekplaymodelselectbox.itemList.Count;index++)
        {
            GameObject itemTmp = ekplaymodelselectbox.itemList[index];
            var ekplaymodelitemTmp = itemTmp.GetComponent<EkPlayModelItem>();
            var ekmodelRemove = itemTmp.GetComponent<EkPlayModelRemoveItem>();
            ekmodelRemove.box.SetActive(true);
            ekplaymodelitemTmp.order = index;
            
            // Tiles hidden for larger grids stay hidden, since nothing here reactivates them.
            if (bookdataList.Count > 0)
            {
                var numtmp = Random.Range(0, bookdataList.Count);
                var bookdata= bookdataList[numtmp];
                ekplaymodelitemTmp.isremove = false;
                ekplaymodelitemTmp.bookdata = bookdata;
                ekplaymodelitemTmp.bg1.SetActive(true);
                ekplaymodelitemTmp.bg2.SetActive(false);
                var isword = false;
                if (bookdata.mRemoveOrder.CompareTo("0")==0)
                {
                    isword = true;
                }
                
                if (isword)
                {
                    ekplaymodelitemTmp.text.text = bookdata.mWord;
                }
                else
                {
                    ekplaymodelitemTmp.text.text = bookdata.mMean;
                }
                bookdataList.RemoveAt(numtmp);
            }
            
        }
    }
    
    /// <summary>
    /// Entry animations for the round dealt in Awake.
    /// </summary>
    void Start()
    {
        StartCoroutine(showContent());
        StartCoroutine(showMenu());
    }

    /// <summary>
    /// After 0.4 s starts the clock and slides in every row; the entry delays set in processData
    /// stagger the rows.
    /// </summary>
    private IEnumerator showContent()
    {
        yield return new WaitForSeconds(0.4f);
        istime = true;
        
        for (var index = 0; index < leftItemDictionary.Keys.Count; index++)
        {
         
            var itemleft = leftItemDictionary[index*2];
            var itemright = rightItemDictionary[index*2+1];

            var geatTmpleft = itemleft.GetComponent<GEAnim>();
            geatTmpleft.MoveIn(eGUIMove.SelfAndChildren);

            var geatTmpright = itemright.GetComponent<GEAnim>();
            geatTmpright.MoveIn(eGUIMove.SelfAndChildren);
        }
    }

    /// <summary>
    /// Ends the game: shows the background, deactivates this object (which halts Update and its
    /// coroutines), stores success or failure for the game-over panel and shows it.
    /// </summary>
    public void showGameOver(bool successorfailed)
    {
        var background = EkEnglishWordDataSourceMgr.Get.background;

        var ekbackground = background.GetComponent<EkBackground>();
        ekbackground.circle.SetActive(true);
        background.SetActive(true);
        gameObject.SetActive(false);

        var gameover = EkEnglishWordDataSourceMgr.Get.gameover.GetComponent<EkPlayModelGameOver>();

        EkEnglishWordDataSourceMgr.Get.issucess = successorfailed;

        EkEnglishWordDataSourceMgr.Get.gameover.SetActive(true);
    }

    /// <summary>
    /// Wires the shared prompts and the title bar's coin button once, from Awake; a later call
    /// would add the same listeners again.
    /// </summary>
    public void processPrompt()
    {
        var prompt1 = EkEnglishWordDataSourceMgr.Get.promptWindow;
        var prompt2 = EkEnglishWordDataSourceMgr.Get.promptNotice;
        
        var ek1 = prompt1.GetComponent<EkPlayModelItem>();
        var ek2 = prompt2.GetComponent<EkPlayModelItem>();
        
        ek2.promptBuyText.text = buycoin.ToString();
        
        ek2.promptBuyButton.onClick.AddListener(()=>
        {
            promptBuyButtonClick(prompt2);
        });
        
        ek2.promptCloseButton.onClick.AddListener(()=>
        {
            promtCloseButtonClick(prompt2);
        });
        
        ek1.promptCloseButton.onClick.AddListener(()=>
        {
            promtCloseButtonClick(prompt1);
        });

        EkWordTitleBox titlebox = EkEnglishWordDataSourceMgr.Get.titlebox.GetComponent<EkWordTitleBox>();
        
        titlebox.coinButton.onClick.AddListener(()=>
        {
            coinButtonClick();
        });
        
        var promptCoin = EkEnglishWordDataSourceMgr.Get.promptCoin;

        var ekcoin = promptCoin.GetComponent<EkPlayModelItem>();
        // The exchange slider is capped at the diamonds the user holds.
        ekcoin.coinSlider.maxValue = EkInitManager.Instance.UserActivity.Diamond;
        
        ekcoin.coinCloseButton.onClick.AddListener(()=>
        {
            promtCloseButtonClick(promptCoin);
        });
        
        ekcoin.coinSlider.onValueChanged.AddListener((float a)=>
        {
            coinValueChanged(promptCoin);
        });
        
        ekcoin.coinBuyButton.onClick.AddListener(()=>
        {
            coinBuyButtonClick();
        });
    }

    /// <summary>
    /// Opens the coin exchange prompt with the input and slider at zero. The buy button is disabled
    /// when the user has no diamonds, and the mask is shown until a close callback hides it.
    /// </summary>
    public void coinButtonClick()
    {
        EkLessonManager.Instance.playAudio("subclick");
        
        var mask = EkEnglishWordDataSourceMgr.Get.mask.GetComponent<Image>();
        mask.enabled = true;
        var prompt1 = EkEnglishWordDataSourceMgr.Get.promptCoin;
        
        var ek1 = prompt1.GetComponent<EkPlayModelItem>();
        ek1.coinSlider.maxValue = EkInitManager.Instance.UserActivity.Diamond;
        ek1.coinInputField.text = "0";
        ek1.coinSlider.value = 0;
        ek1.maxText.text = EkInitManager.Instance.UserActivity.Diamond.ToString();
        if (EkInitManager.Instance.UserActivity.Diamond <= 0)
        {
            ek1.coinBuyButton.interactable = false;
        }
        else
        {
            ek1.coinBuyButton.interactable = true;
        }


        GAui gaui = prompt1.GetComponent<GAui>();
        gaui.Reset();
        gaui.MoveIn();
    }

    /// <summary>
    /// Converts diamonds to coins at 10 coins per diamond, e.g. 3 diamonds give 30 coins, then
    /// saves and resets the prompt to zero. The amount is read from the input field that
    /// coinValueChanged keeps in step with the slider.
    /// </summary>
    public void coinBuyButtonClick()
    {
        EkLessonManager.Instance.playAudio("coin");
        var prompt1 = EkEnglishWordDataSourceMgr.Get.promptCoin;
        
        var ek1 = prompt1.GetComponent<EkPlayModelItem>();
        var num = int.Parse(ek1.coinInputField.text);

        // Asking for more diamonds than are held only resets the prompt.
        if (EkInitManager.Instance.UserActivity.Diamond - num < 0)
        {
            ek1.coinInputField.text = "0";
            ek1.coinSlider.value = 0;
            return;
        }
        
        EkInitManager.Instance.UserActivity.Coin += num*10 ;
        EkInitManager.Instance.UserActivity.Diamond -= num ;
        EkInitManager.Instance.UserActivity.Push = 1;
        EkInitManager.Instance.updateData_ek_user_activity(EkInitManager.Instance.UserActivity);
        
        ek1.coinSlider.maxValue = EkInitManager.Instance.UserActivity.Diamond;
        ek1.coinInputField.text = "0";
        ek1.coinSlider.value = 0;
        ek1.maxText.text = EkInitManager.Instance.UserActivity.Diamond.ToString();
        if (EkInitManager.Instance.UserActivity.Diamond <= 0)
        {
            ek1.coinBuyButton.interactable = false;
        }
        else
        {
            ek1.coinBuyButton.interactable = true;
        }
        
    }

    /// <summary>
    /// Mirrors the slider value into the input field, which is what coinBuyButtonClick parses.
    /// </summary>
    public void coinValueChanged(GameObject sender)
    {
        var item = sender.GetComponent<EkPlayModelItem>();
        item.coinInputField.text = item.coinSlider.value.ToString();

    }
    
    
    /// <summary>
    /// Carries out the purchase named by buytype once the prompt has slid out, since each branch
    /// only installs an AnimDone callback before MoveOut. Coins are checked here but deducted
    /// inside the callback.
    /// </summary>
    public void promptBuyButtonClick(GameObject sender)
    {
        var isnotenough = false;
        // Remove and extra time cost 50 coins and skipping costs 80; with too few coins the prompt
        // closes and the coin exchange opens, leaving buytype set.
        if (buytype == 1 || buytype == 2)
        {
            if (EkInitManager.Instance.UserActivity.Coin < 50)
                isnotenough = true;
        }

        if (buytype == 3)
        {
            if (EkInitManager.Instance.UserActivity.Coin < 80)
                isnotenough = true;
        }
        
        
        if (isnotenough)
        {
            var prompt = sender.GetComponent<GAui>();
            prompt.AnimDone = () =>
            {
                coinButtonClick();
            };
            prompt.MoveOut();
           
            return;
        }
        
        EkLessonManager.Instance.playAudio("subclick");
        
        if (buytype == 1)
        {

            var prompt = sender.GetComponent<GAui>();
            prompt.AnimDone = () =>
            {
                Debug.Log("removeComplete");
            
                var mask = EkEnglishWordDataSourceMgr.Get.mask.GetComponent<Image>();
                mask.enabled = false;

                var selectbox = currentSelectBox.GetComponent<EkPlayModelSelectBox>();

                // Finds the other side of the selected tile's word and burns both tiles. With
                // nothing selected nothing is removed or charged, but buytype is still cleared.
                if (selectList.Count == 1)
                {
                    var itemsource = selectList[0];

                    var ekmodelitemsource = itemsource.GetComponent<EkPlayModelItem>();

                    for (int index = 0; index < selectbox.itemList.Count; index++)
                    {
                        GameObject itemTmp = selectbox.itemList[index];
                        var ekmodelitemTmp = itemTmp.GetComponent<EkPlayModelItem>();
                        if (ekmodelitemsource.bookdata.mWordId == ekmodelitemTmp.bookdata.mWordId &&
                            ekmodelitemTmp.bookdata.mRemoveOrder.CompareTo(ekmodelitemsource.bookdata.mRemoveOrder) !=0)
                        {
                            EkLessonManager.Instance.playAudio("fire");
                            ekmodelitemTmp.isremove = true;
                            var recttransform = itemTmp.GetComponent<RectTransform>();
                            var ekremoveitem = itemTmp.GetComponent<EkPlayModelRemoveItem>();
                            ekremoveitem.height = recttransform.sizeDelta.y;
                            ekremoveitem.showFire();
                            ekmodelitemsource.isremove = true;


                            var recttransform2 = itemsource.GetComponent<RectTransform>();
                            var ekremoveitem2 = itemsource.GetComponent<EkPlayModelRemoveItem>();
                            ekremoveitem2.height = recttransform2.sizeDelta.y;
                            ekremoveitem2.showFire();


                            removecount++;
                            EkInitManager.Instance.UserActivity.Coin -= 50;
                            EkInitManager.Instance.UserActivity.Push = 1;
                            EkInitManager.Instance.updateData_ek_user_activity(EkInitManager.Instance.UserActivity);
                            selectList.Clear();
                            // The bought pair may have been the last one: the round then ends as
                            // after a last match.
                            if (rightcount + removecount == rowCount)
                            {
                                StartCoroutine(changeContent(0.2f,()=> { StartCoroutine(reShowContent()); }));
                            }
                            break;
                        }
                    }
                }

                buytype = -1;
            };
            prompt.MoveOut();
        }

        if (buytype == 2)
        {
            var prompt = sender.GetComponent<GAui>();
            prompt.AnimDone = () =>
            {
                Debug.Log("removeComplete");
            
                var mask = EkEnglishWordDataSourceMgr.Get.mask.GetComponent<Image>();
                mask.enabled = false;
                
                // Adds a minute to the remaining time only; alltime stays, so the slider fraction
                // can pass 1.
                m_RemainingTimeSeconds += 60;
                
                EkInitManager.Instance.UserActivity.Coin -= 50;
                EkInitManager.Instance.UserActivity.Push = 1;
                EkInitManager.Instance.updateData_ek_user_activity(EkInitManager.Instance.UserActivity);
                
                buytype = -1;

            };
            prompt.MoveOut();
        }

        if (buytype == 3)
        {
            var prompt = sender.GetComponent<GAui>();
            prompt.AnimDone = () =>
            {
                Debug.Log("removeComplete");
                
                var mask = EkEnglishWordDataSourceMgr.Get.mask.GetComponent<Image>();
                mask.enabled = false;
                
                // Skipping clears the board through changeContent, which deals a new round or ends
                // the game, then replays the entry animations.
                StartCoroutine(changeContent(0.2f,()=> { StartCoroutine(reShowContent()); }));

                EkInitManager.Instance.UserActivity.Coin -= 80;
                EkInitManager.Instance.UserActivity.Push = 1;
                EkInitManager.Instance.updateData_ek_user_activity(EkInitManager.Instance.UserActivity);
                
                buytype = -1;
            };
            prompt.MoveOut();
        }
    }

    /// <summary>
    /// Slides a prompt out and hides the mask once it is gone.
    /// </summary>
    public void promtCloseButtonClick(GameObject sender)
    {
        
        EkLessonManager.Instance.playAudio("subclick");
        
        var prompt = sender.GetComponent<GAui>();
        prompt.AnimDone = () =>
        {
            var mask = EkEnglishWordDataSourceMgr.Get.mask.GetComponent<Image>();
            mask.enabled = false;
        };
        prompt.MoveOut();
    }

    /// <summary>
    /// Lifts the four menu buttons by 1530 minus the viewport height, e.g. a 1025 viewport raises
    /// them 505. The horizontal layout is disabled so it does not undo the offsets. It then enables
    /// their animations and wires their clicks; processData calls it once per Awake.
    /// </summary>
    void initMenu()
    {
        var modelitem = menu.GetComponent<EkPlayModelItem>();
        var recttransform = menu.GetComponent<RectTransform>();
        var recttransform2 = selectbox.GetComponent<RectTransform>();
        var sizefilter = recttransform2.sizeDelta;
        var height = (1530 - sizefilter.y);
        
        var recttransform3 = modelitem.backButton.gameObject.GetComponent<RectTransform>();
        var recttransform4 = modelitem.removeButton.gameObject.GetComponent<RectTransform>();
        var recttransform5 = modelitem.promptButton.gameObject.GetComponent<RectTransform>();
        var recttransform6 = modelitem.nextButton.gameObject.GetComponent<RectTransform>();

        var poss3 = recttransform3.anchoredPosition;
        poss3.y = poss3.y+height;
        recttransform3.anchoredPosition = poss3;
        
        var poss4 = recttransform4.anchoredPosition;
        poss4.y = poss4.y+height;
        recttransform4.anchoredPosition = poss4;
        
        var poss5 = recttransform5.anchoredPosition;
        poss5.y = poss5.y+height;
        recttransform5.anchoredPosition = poss5;
        
        var poss6 = recttransform6.anchoredPosition;
        poss6.y = poss6.y+height;
        recttransform6.anchoredPosition = poss6;

        var horizontal = menu.GetComponent<HorizontalLayoutGroup>();
        horizontal.enabled = false;
        menu.SetActive(true);
        
        var geat3 = modelitem.backButton.gameObject.GetComponent<GEAnim>();
        var geat4 = modelitem.removeButton.gameObject.GetComponent<GEAnim>();
        var geat5 = modelitem.promptButton.gameObject.GetComponent<GEAnim>();
        var geat6 = modelitem.nextButton.gameObject.GetComponent<GEAnim>();
        
        geat3.enabled = true;
        geat4.enabled = true;
        geat5.enabled = true;
        geat6.enabled = true;
        
        modelitem.backButton.onClick.AddListener(()=>
        {
            backButtonClick();
        });
        
        modelitem.removeButton.onClick.AddListener(()=>
        {
            removeButtonClick();
        });
        
        modelitem.promptButton.onClick.AddListener(()=>
        {
            promptButtonClick();
        });
        
        modelitem.nextButton.onClick.AddListener(()=>
        {
            nextButtonClick();
        });
    }

    /// <summary>
    /// Hands the back tap to the word scene controller.
    /// </summary>
    public void backButtonClick()
    {
        EkLessonManager.Instance.playAudio("mainclick");
        
        var controller = EkEnglishWordDataSourceMgr.Get.gameObject.GetComponent<EkWordSceneController>();
        controller.OnTap();
    }

    /// <summary>
    /// Offers to remove the selected pair for 50 coins. The buy button is disabled once rowCount -
    /// removecount is 2 or less, e.g. with 3 pairs only one removal is allowed, and also when
    /// nothing is selected.
    /// </summary>
    public void removeButtonClick()
    {
        EkLessonManager.Instance.playAudio("mainclick");
        buytype = 1;
        var prompt = EkEnglishWordDataSourceMgr.Get.promptNotice;

        var ek2 = prompt.GetComponent<EkPlayModelItem>();
        ek2.promptContentText.text = "删除当前选中的单词或意思？";
        ek2.promptBuyText.text = "50";
        var isenable = true;
        if (rowCount - removecount <= 2)
        {
            ek2.promptContentText.text = "无法再继续删除了？";
            isenable = false;
        }
        
        // The no-selection message is set last, so it wins over the limit message when both apply.
        if (selectList.Count == 0)
        {
            ek2.promptContentText.text = "请选中要删除的单词或意思？";
            isenable = false;
        }

        if (!isenable)
        {
            ek2.promptBuyButton.interactable = false;
        }
        else
        {
            ek2.promptBuyButton.interactable = true;
        }

        var mask = EkEnglishWordDataSourceMgr.Get.mask.GetComponent<Image>();
        mask.enabled = true;
        
        GAui gaui = prompt.GetComponent<GAui>();
        gaui.Reset();
        gaui.MoveIn();
    }

    /// <summary>
    /// Offers extra time for 50 coins; this offer is always enabled.
    /// </summary>
    public void promptButtonClick()
    {
        EkLessonManager.Instance.playAudio("mainclick");
        buytype = 2;
        var prompt = EkEnglishWordDataSourceMgr.Get.promptNotice;

        var ek2 = prompt.GetComponent<EkPlayModelItem>();
        ek2.promptContentText.text = "加时1分钟?";
        ek2.promptBuyText.text = "50";
        ek2.promptBuyButton.interactable = true;
        var mask = EkEnglishWordDataSourceMgr.Get.mask.GetComponent<Image>();
        mask.enabled = true;
        
        GAui gaui = prompt.GetComponent<GAui>();
        gaui.Reset();
        gaui.MoveIn();
    }

    /// <summary>
    /// Offers to skip the rest of the round for 80 coins.
    /// </summary>
    public void nextButtonClick()
    {
        EkLessonManager.Instance.playAudio("mainclick");
        buytype = 3;
        var prompt = EkEnglishWordDataSourceMgr.Get.promptNotice;

        var ek2 = prompt.GetComponent<EkPlayModelItem>();
        ek2.promptBuyButton.interactable = true;
        ek2.promptContentText.text = "您确定要跳过这个连连看，进行下一轮配对?";
        ek2.promptBuyText.text = "80";
        
        var mask = EkEnglishWordDataSourceMgr.Get.mask.GetComponent<Image>();
        mask.enabled = true;
        
        GAui gaui = prompt.GetComponent<GAui>();
        gaui.Reset();
        gaui.MoveIn();
    }

    /// <summary>
    /// Clears the board after a delay: the menu buttons and every tile slide out, and only the last
    /// tile's AnimDone decides what follows. AnimDone is reassigned on each call, so only the
    /// latest callback runs.
    /// </summary>
    private IEnumerator changeContent(float time =0.2f,FinishDelegate finish = null)
    {
        yield return new WaitForSeconds(time);
        var modelitem = menu.GetComponent<EkPlayModelItem>();
        
        var geat1 = modelitem.backButton.gameObject.GetComponent<GEAnim>();
        var geat2 = modelitem.removeButton.gameObject.GetComponent<GEAnim>();
        var geat3 = modelitem.promptButton.gameObject.GetComponent<GEAnim>();
        var geat4 = modelitem.nextButton.gameObject.GetComponent<GEAnim>();
        
        geat1.MoveOut(eGUIMove.SelfAndChildren);
        geat2.MoveOut(eGUIMove.SelfAndChildren);
        geat3.MoveOut(eGUIMove.SelfAndChildren);
        geat4.MoveOut(eGUIMove.SelfAndChildren);

        var selectbox = currentSelectBox.GetComponent<EkPlayModelSelectBox>();
         
        for(int index=0;index<selectbox.itemList.Count;index++)
        {
            GameObject itemTmp = selectbox.itemList[index];
            var ekplaymodelitemTmp = itemTmp.GetComponent<EkPlayModelItem>();
            var geatTmp = itemTmp.GetComponent<GEAnim>();
         
            if(index== selectbox.itemList.Count-1)
            {
                geatTmp.AnimDone = () =>
                {
                    // The game ends when no unseen words remain, or when the clock stopped at
                    // exactly 0; it counts as a win only when the words ran out with time left.
                    if (EkLessonManager.Instance.bookDataNewList.Count == 0 || (!istime && m_RemainingTimeSeconds == 0))
                    {
                        var iswin = false;

                        if (EkLessonManager.Instance.bookDataNewList.Count == 0 && m_RemainingTimeSeconds > 0)
                        {
                            iswin = true;
                        }

                        // Puts every word back into one shuffled new list and empties the used
                        // list, so a replay starts from the full pool.
                        EkLessonManager.Instance.bookDataOldList.AddRange(EkLessonManager.Instance.bookDataNewList);
                        EkLessonManager.Instance.bookDataNewList =
                            JsonUtil.RandomSortList(EkLessonManager.Instance.bookDataOldList);
                        Debug.Log("restart:" + EkLessonManager.Instance.bookDataNewList.Count);
                        EkLessonManager.Instance.bookDataOldList.Clear();

                        GameObject titlebox = EkEnglishWordDataSourceMgr.Get.titlebox;

                        EkWordTitleBox ewtb = titlebox.GetComponent<EkWordTitleBox>();
                        ewtb.clockbar.SetActive(false);

                        removecount = 0;
                        promptcount = 0;
                        showGameOver(iswin);
                    }
                    else
                    {
                        // Otherwise the next round is dealt into the same grid and finish, if
                        // given, runs once.
                        resetData();
                        if (finish != null)
                        {
                            finish();
                            finish = null;
                        }

                    }

                };
            }
            geatTmp.MoveOut(eGUIMove.SelfAndChildren);
        }
    }

    /// <summary>
    /// Slides the four menu buttons in after 0.3 s.
    /// </summary>
    private IEnumerator showMenu()
    {
        yield return new WaitForSeconds(0.3f);
        var modelitem = menu.GetComponent<EkPlayModelItem>();

        var geat1 = modelitem.backButton.gameObject.GetComponent<GEAnim>();
        var geat2 = modelitem.removeButton.gameObject.GetComponent<GEAnim>();
        var geat3 = modelitem.promptButton.gameObject.GetComponent<GEAnim>();
        var geat4 = modelitem.nextButton.gameObject.GetComponent<GEAnim>();
        
        geat1.MoveIn(eGUIMove.SelfAndChildren);
        geat2.MoveIn(eGUIMove.SelfAndChildren);
        geat3.MoveIn(eGUIMove.SelfAndChildren);
        geat4.MoveIn(eGUIMove.SelfAndChildren);
    }
    /// <summary>
    /// Runs the round clock while istime is set and refreshes the title bar's text and slider each
    /// frame.
    /// </summary>
    private void Update()
    {
        
        if (istime)
        {
            GameObject titlebox = EkEnglishWordDataSourceMgr.Get.titlebox;

            EkWordTitleBox ewtb = titlebox.GetComponent<EkWordTitleBox>();
            m_RemainingTimeSeconds -= Time.deltaTime;
            if (m_RemainingTimeSeconds < 0.0f)
                m_RemainingTimeSeconds = 0.0f;
			
            // The int cast applies before the division, so 75.4 s shows as 01:15.
            ewtb.clockText.text = $"{((int) m_RemainingTimeSeconds / 60):00}" + ":" + $"{((int) m_RemainingTimeSeconds % 60):00}";

            var value = m_RemainingTimeSeconds / alltime;

            ewtb.clockSlider.value = value;

            // The clamp above makes exactly 0 reachable; stopping the clock first lets
            // changeContent see !istime with 0 left and end the game.
            if (m_RemainingTimeSeconds == 0.0f)
            {
                istime = false;
                StartCoroutine(changeContent(0.2f, () =>
                {
                }));
            }
        }


    }

    /// <summary>
    /// Parameterless callback that spawnCoin and changeContent run once when they finish.
    /// </summary>
    public delegate void FinishDelegate();
}
