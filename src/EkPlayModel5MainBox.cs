/*
 * Runs one round of a spell-the-word game in Unity UI. For the lesson manager's current word it
 * builds a row of letter slots, fills some in, and mixes the missing letters with random decoy
 * tiles that the player taps into the slots against a countdown. Awake sizes the layout and builds
 * the first puzzle, and Start slides the panels in and starts the timer. Each tile tap animates
 * through MoveTo, which checks the row and on a correct answer awards coins; changeContent then
 * slides everything out and either loads the next word through resetData or ends the game. The
 * remove, extra-time and skip buttons share one coin-priced notice window whose pending action is
 * held in buytype, and a second window exchanges diamonds for coins. Word lists and the user's
 * coins live in the EkLessonManager and EkInitManager singletons, which are read and updated in
 * place.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ElroLin;
using CydeLin;

public class EkPlayModel5MainBox : MonoBehaviour
{
    /// <summary>
    /// Root panel: processScreen raises its bottom edge by the ad height and scales it down when
    /// the screen is too short for the content.
    /// </summary>
    public GameObject box;
    public GameObject top;
    public GameObject middle;
    public GameObject bottom;
    /// <summary>
    /// Holds the back, remove, prompt and next buttons through its EkPlayModelItem; initMenu shifts
    /// them vertically to follow the middle panel's height.
    /// </summary>
    public GameObject menu;

    public Image mainImage;
    public Text mainMean;
    public Image mainMP3;

    /// <summary>
    /// Row of answer slots: the first word-length items become slots whose rightletter is the
    /// word's character at that index, and any further items are hidden.
    /// </summary>
    public GameObject currentSelectBox;
    /// <summary>
    /// Pool of letter tiles the player taps; only the first bottomCount items are shown, the rest
    /// are deactivated.
    /// </summary>
    public GameObject bottomSelectBox;
    /// <summary>
    /// The top element chosen by processData for the subskilltype (image parent, meaning text
    /// parent or audio button); showContent and changeContent slide it in and out.
    /// </summary>
    public GameObject currentTop;
    public GameObject poof;
    public GameObject targetcoin;
    /// <summary>
    /// Pending purchase, set by a menu button before the notice opens: 1 removes a decoy tile, 2
    /// adds a minute, 3 skips the word. promptBuyButtonClick acts on it and sets it back to -1 once
    /// the action runs.
    /// </summary>
    private int buytype = -1;
    /// <summary>
    /// Shown as the notice's price by processPrompt; each menu button then overwrites that label
    /// with its own price.
    /// </summary>
    private int buycoin = 50;
    /// <summary>
    /// Bottom tiles judged to be decoys, rebuilt by removeButtonClick each time the remove notice
    /// opens and drawn from when the purchase runs.
    /// </summary>
    private List<GameObject> wrongList = new List<GameObject>();
    /// <summary>
    /// Letters the player must supply for the current word, one entry per blank slot and duplicates
    /// kept; it is rebuilt per word and is not changed as tiles are placed.
    /// </summary>
    private List<string> bottomList=new List<string>();
    /// <summary>
    /// Number of bottom tiles shown. Difficulty 1 with a word of five characters or fewer sets 9
    /// and difficulty 3 sets 27; in every other case the current value is kept, which is 18 on
    /// first use.
    /// </summary>
    private int bottomCount=18;

    /// <summary>
    /// Seconds allotted per word, chosen by difficulty; processData and resetData copy it into
    /// alltime and m_RemainingTimeSeconds.
    /// </summary>
    public float time = 30f;
    public float alltime = 30f;
    /// <summary>
    /// How many character positions are picked at random per word; whether a picked position
    /// becomes a blank or a filled-in hint depends on isWrite.
    /// </summary>
    public int rowCount;
    /// <summary>
    /// When true, only the picked positions are blank and every other letter is filled in; when
    /// false the picked positions are filled in and all other letters are blank.
    /// </summary>
    private bool isWrite;
    /// <summary>
    /// Countdown in seconds; Update lowers it only while istime is true and clamps it at exactly 0
    /// so the equality tests elsewhere can fire.
    /// </summary>
    public float m_RemainingTimeSeconds;
    /// <summary>
    /// Turned on by showContent and off when the countdown reaches 0 or changeContent moves to the
    /// next word.
    /// </summary>
    public bool istime;
    /// <summary>
    /// Active answer slots in word order, including filled-in ones; tile placement, answer checking
    /// and the recolouring passes all walk this list.
    /// </summary>
    private List<GameObject> middleList = new List<GameObject>();
    private List<GameObject> selectList = new List<GameObject>();

    /// <summary>
    /// Parameterless callback that spawnCoin and changeContent run once their wait or slide-out
    /// animation has finished.
    /// </summary>
    public delegate void FinishDelegate();
    private FinishDelegate mFinishDone;

    public FinishDelegate FinishDone
    {
        get { return mFinishDone; }
        set { mFinishDone = value; }
    }
    // Use this for initialization
    void Awake()
    {
        // processScreen must run first: it settles the middle panel's height, which initMenu
        // (called at the end of processData) reads to offset the select boxes and buttons.
        processScreen();
        processData(EkLessonManager.Instance.subskilldifficultytype);
        // Wires the notice, coin-exchange and title coin buttons once; later words reuse these
        // listeners.
        processPrompt();

    }

    void OnEnable()
    {
        // OnDisable clears the listeners added here so a later OnEnable does not stack a second
        // handler.
        Button mp3 = mainMP3.gameObject.GetComponent<Button>();
        mp3.onClick.AddListener(delegate ()
        {
            mp3buttonClick();
        });
        EkPlayModelSelectBox mselectBox = currentSelectBox.GetComponent<EkPlayModelSelectBox>();
        for (int i = 0; i < mselectBox.itemList.Count; i++)
        {
            // Copying into a local declared inside the loop gives each lambda its own item; a
            // lambda capturing i would read the loop's final value when clicked.
            GameObject itemTmp = mselectBox.itemList[i];
            Button itemButton = itemTmp.GetComponent<Button>();
            itemButton.onClick.AddListener(delegate ()
            {
                itemMiddleButtonClick(itemTmp);
            });
        }

        EkPlayModelSelectBox bselectBox = bottomSelectBox.GetComponent<EkPlayModelSelectBox>();
        for (int i = 0; i < bselectBox.itemList.Count; i++)
        {
            GameObject itemTmp = bselectBox.itemList[i];
            Button itemButton = itemTmp.GetComponent<Button>();
            itemButton.onClick.AddListener(delegate ()
            {
                itemBottomButtonClick(itemTmp);
            });
        }
    }

    void OnDisable()
    {
        Button mp3 = mainMP3.gameObject.GetComponent<Button>();
        // RemoveAllListeners clears only listeners added from script, such as the ones OnEnable
        // adds.
        mp3.onClick.RemoveAllListeners();
        foreach (GameObject itemTmp in currentSelectBox.GetComponent<EkPlayModelSelectBox>().itemList) itemTmp.GetComponent<Button>().onClick.RemoveAllListeners();
        foreach (GameObject itemTmp in bottomSelectBox.GetComponent<EkPlayModelSelectBox>().itemList) itemTmp.GetComponent<Button>().onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Fits the layout to the screen height in a 1080-wide reference space. It computes the height
    /// left after the ad, then grows the middle panel to fill the space, or with a smaller margin
    /// if content is slightly too tall, or as a last resort shrinks the middle panel by 100 and
    /// scales the whole box down.
    /// </summary>
    public void processScreen()
    {
        RectTransform box_rect = box.GetComponent<RectTransform>();
        VerticalLayoutGroup box_vlayout = box.GetComponent<VerticalLayoutGroup>();
        RectTransform top_rect = top.GetComponent<RectTransform>();
        RectTransform middle_rect = middle.GetComponent<RectTransform>();
        VerticalLayoutGroup vlayout = middle.GetComponent<VerticalLayoutGroup>();
        RectTransform menu_rect = menu.GetComponent<RectTransform>();
        RectTransform bottom_rect = bottom.GetComponent<RectTransform>();
        Vector2 msize = middle_rect.sizeDelta;
        // Converts pixels into units of a 1080-wide reference; for a 1080x2340 screen the ratio is
        // 1 and screenheight is 2340, and for 720x1560 the ratio is 1.5 and screenheight is again
        // 2340.
        float ratio = 1080 / (float)Screen.width;
        float screenheight = Screen.height * ratio;
        // Height left for the game once the ad strip is subtracted; with 2340 and a 150-unit ad
        // this is 2190.
        float screenheight2 = screenheight - EkInitManager.Instance.getAdHeight();
        Debug.Log("screenheight11 :" + screenheight2 + "=" + box_rect.getSize().y + "==" + Screen.height);
        Vector2 box_min = box_rect.offsetMin;
        // Lifts the box's bottom edge above the ad strip so the two do not overlap.
        box_min.y = EkInitManager.Instance.getAdHeight();
        box_rect.offsetMin = box_min;
        // Total height the content needs: a fixed 120 plus the top, middle and bottom panels at
        // their current sizes.
        float middleHeight = 120f + top_rect.sizeDelta.y + middle_rect.sizeDelta.y + bottom_rect.sizeDelta.y;
        Debug.Log("middleHeight:" + middleHeight);
        if (screenheight2 > middleHeight)
        {
            // Enough room, so the middle panel takes everything left after the fixed 120, the top
            // and bottom panels and a 110 margin; for example 2190 - 120 - 300 - 400 - 110 gives a
            // middle height of 1260.
            msize.y = screenheight2 - 120 - top_rect.sizeDelta.y - bottom_rect.sizeDelta.y - 110;
            middle_rect.sizeDelta = msize;

        }
        else
        {
            // A second chance with the requirement lowered by 200; if that fits, the margin drops
            // from 110 to 50.
            middleHeight = middleHeight - 200f;
            if (screenheight2 > middleHeight)
            {
                msize.y = screenheight2 - 120 - top_rect.sizeDelta.y - bottom_rect.sizeDelta.y - 50;
                middle_rect.sizeDelta = msize;
            }
            else
            {
                msize.y = msize.y - 100;
                middle_rect.sizeDelta = msize;
                // Scale factor is the available height over a 1920 reference; 1820 available gives
                // about 0.948, shrinking the box uniformly.
                float scale = (screenheight - EkInitManager.Instance.getAdHeight()) / 1920f;
                box_rect.transform.localScale = new Vector3(scale, scale, scale);
            }

        }

    }

    /// <summary>
    /// Builds the first puzzle for the current word on fresh items. type is the difficulty and
    /// picks rowCount, isWrite, bottomCount and the time limit; the subskilltype picks the prompt
    /// shown on top. The method then fills the answer slots and the tile pool, and ends with
    /// initMenu. resetData repeats the same steps for later words.
    /// </summary>
    public void processData(int type)
    {
        Debug.Log("dddd processData:" + EkLessonManager.Instance.bookDataNewList.Count);

        ElroLin.BookData book_data = EkLessonManager.Instance.currentBookData;
        isWrite = false;
        switch (type)
        {
            // Difficulty 1: words of four or more characters get isWrite, so only one or two
            // letters must be supplied; shorter words keep isWrite false with no picks, so every
            // letter is blank.
            case 1:
                if (book_data.mWord.Length >= 4)
                {
                    isWrite = true;
                    // Unity's integer Random.Range excludes the maximum, so this yields 1 or 2.
                    rowCount = Random.Range(1, 3);
                }
                else
                {
                    rowCount = 0;
                }
                if (book_data.mWord.Length <= 5)
                {
                    bottomCount = 9;
                }
                time = 30;
                break;
            case 2:
                // Difficulty 2: one or two random positions become filled-in hints and all other
                // letters stay blank; the tile count is not changed here.
                if (book_data.mWord.Length >= 4)
                {
                    rowCount = Random.Range(1, 3);
                }
                else
                {
                    rowCount = 0;
                }

                time = 50f;
                break;
            // Difficulty 3: no hints, so every letter is blank, spread among 27 tiles.
            case 3:
                rowCount = 0;
                bottomCount = 27;
                time = 40;
                break;
        }
        Debug.Log("iswrite" + isWrite);
        // Starting each word with the full time lets the slider in Update begin at a ratio of 1.
        m_RemainingTimeSeconds = time;
        alltime = time;
        // Subskilltype 10 shows the word's picture, 11 its meaning text, and 12 the audio button,
        // whose sound showContent plays after the slide-in.
        if (EkLessonManager.Instance.subskilltype == 10)
        {
            currentTop = mainImage.gameObject.transform.parent.gameObject;
            // The loaded sprite is cached on the book data, so only the first showing of a word
            // goes through the asset bundle.
            if (book_data.mSprite == null)
            {
                EvroRo.ek_book_word tmpWord = book_data.mCurrentData as EvroRo.ek_book_word;
                EvroRo.ek_system_lesson tmpLesson = EkLessonManager.Instance.bookItemData.mLesson as EvroRo.ek_system_lesson;
                if (!string.IsNullOrEmpty(book_data.mPhotoName))
                {
                    AssetBundleData assetBundleImg = new AssetBundleData(tmpLesson.Assetbundle);
                    assetBundleImg.objName = book_data.mPhotoName;
                    assetBundleImg.type = typeof(Sprite);
                    // Loading is asynchronous: the callback sets the sprite later, or hands the
                    // name to processEnglishWordPicture when the bundle returns nothing. No photo
                    // name means the image is left unchanged.
                    AssetBundleManager.Instance.LoadAssetBundle(assetBundleImg, obj =>
                    {
                        if (obj != null)
                        {
                            book_data.mSprite = obj;
                            mainImage.sprite = obj as Sprite;
                        }
                        else
                        {
                            EkInitManager.Instance.processEnglishWordPicture(book_data.mPhotoName,mainImage.gameObject);
                        }
                    });
                }
            }
            else
            {
                mainImage.sprite = book_data.mSprite as Sprite;
            }
          
        }
        else if (EkLessonManager.Instance.subskilltype == 11)
        {
            currentTop = mainMean.gameObject.transform.parent.gameObject;
            mainMean.text = book_data.mMean;
        }
        else if (EkLessonManager.Instance.subskilltype == 12)
        {
            currentTop = mainMP3.gameObject;
        }
        currentTop.SetActive(true);
        RectTransform middle_rect = middle.GetComponent<RectTransform>();
        EkPlayModelSelectBox selectBox = currentSelectBox.GetComponent<EkPlayModelSelectBox>();
        char[] chars = book_data.mWord.ToCharArray();
        int oldRowCount = rowCount;
        bottomList.Clear();
        middleList.Clear();
        List<int> positionList = new List<int>();
        List<int> tmpList = new List<int>();
        for (int i = 0; i < chars.Length; i++)
        {
            string str = chars[i].ToString();
            // Positions are stored 1-based because List<int>.Find returns 0 when nothing matches.
            // The "picked != 0" test below relies on 0 never being a real position.
            tmpList.Add(i + 1);
            // Each non-letter character takes one pick away, since it is always shown. For
            // "ice-cream" with rowCount 2, the hyphen lowers it to 1; a negative count makes the
            // next loop pick nothing.
            if (!ElroLin.EkLessonExtraConstant.ENGLISH_LETTERS.Contains(str))
            {
                rowCount--;
            }
        }
        // Picks distinct positions without replacement: each chosen 1-based position is removed
        // from tmpList so it cannot be drawn again.
        for (int i = 0; i < rowCount; i++)
        {
            int ran = Random.Range(0, tmpList.Count);
            int position = tmpList[ran];
            positionList.Add(position);
            tmpList.RemoveAt(ran);
        }
        for (int i = 0; i < selectBox.itemList.Count; i++)
        {
            GameObject tmpobj = selectBox.itemList[i];
            EkPlayModelItem item_data = tmpobj.GetComponent<EkPlayModelItem>();
            item_data.text.text = string.Empty;
            item_data.selectLetter  = string.Empty;
            // Slots beyond the word's length are hidden and never join middleList.
            if (i >= chars.Length)
            {
                tmpobj.SetActive(false);
            }
            else
            {
                string key = chars[i].ToString();
                item_data.rightletter = chars[i].ToString();
                // Characters outside ENGLISH_LETTERS are filled in, green and marked isok, so they
                // already count as filled and correct when MoveTo checks the row.
                if (!ElroLin.EkLessonExtraConstant.ENGLISH_LETTERS.Contains(key))
                {
                    item_data.text.text = key;
                    item_data.icon.enabled = false;
                    item_data.isok = true;
                    item_data.selectLetter = key;
                    item_data.text.color = ElroLin.EkLessonExtraConstant.GREEN_COLOR;
                }
                else
                {
                    int a = Random.Range(0, 2);
                    // Find returns the matching position or 0 when the index was not picked.
                    int picked = positionList.Find(x => x == i + 1);

                    if (picked != 0)
                    {
                        // With isWrite a picked position is a blank to fill. Example: "apple" at
                        // difficulty 1 with picks 2 and 5 leaves slots 1 and 4 empty and puts "p"
                        // and "e" into bottomList.
                        if (isWrite)
                        {
                            item_data.text.text = string.Empty;
                            bottomList.Add(key);
                        }
                        else
                        {
                            item_data.text.text = key;
                            item_data.icon.enabled = false;
                            item_data.isok = true;
                            item_data.selectLetter = key;
                            item_data.text.color = ElroLin.EkLessonExtraConstant.GREEN_COLOR;
                        }

                    }
                    else
                    {
                        // Unpicked positions are the reverse of picked ones: filled in when
                        // isWrite is true, blank (and added to bottomList) when it is false.
                        if (isWrite)
                        {
                            item_data.text.text = key;
                            item_data.icon.enabled = false;
                            item_data.isok = true;
                            item_data.selectLetter = key;
                            item_data.text.color = ElroLin.EkLessonExtraConstant.GREEN_COLOR;
                        }
                        else
                        {
                            item_data.text.text = string.Empty;
                            bottomList.Add(key);
                        }

                    }

                }
                // order records the slot's index in the word; middleList keeps word order, so tile
                // taps fill slots left to right.
                middleList.Add(tmpobj);
                item_data.order = i;
            }
        }

        EkPlayModelSelectBox bselectBox = bottomSelectBox.GetComponent<EkPlayModelSelectBox>();
        List<string> tmplist = new List<string>(bottomList);
        // Decoy count is the tile count minus the needed letters; with 9 tiles and 2 needed
        // letters, 7 random letters are added. A negative count adds none, and decoys may repeat
        // the needed letters.
        int value = bottomCount - bottomList.Count;

        char[] chars2 = ElroLin.EkLessonExtraConstant.ENGLISH_LETTERS.ToCharArray();
        for (int i = 0; i < value; i++)
        {
            int ran = Random.Range(0, chars2.Length);
            string letter = chars2[ran].ToString();
            tmplist.Add(letter);
        }

        // Tiles draw from tmplist without replacement, so each needed letter lands on exactly one
        // tile in a random place and the decoys fill the rest.
        for (int i = 0; i < bselectBox.itemList.Count; i++)
        {
            GameObject tmpobj = bselectBox.itemList[i];
            EkPlayModelItem item_data = tmpobj.GetComponent<EkPlayModelItem>();
            item_data.text.text = string.Empty;
            if (i >= bottomCount)
            {
                tmpobj.SetActive(false);
            }
            else
            {
                int a = Random.Range(0, tmplist.Count);
                string letter = tmplist[a];
                item_data.text.text = letter;
                // A null selectObject marks a tile as not yet placed; itemBottomButtonClick only
                // moves tiles in this state.
                item_data.selectObject = null;
                tmplist.RemoveAt(a);
            }

        }

        // Runs only here, not from resetData, so the button offsets and click listeners are
        // applied once per instance.
        initMenu();
    }
    /// <summary>
    /// Returns a placed tile from an answer slot. Filled-in slots (isok) and empty slots are
    /// ignored; otherwise the tile's box is shown again, the tile animates back to the position
    /// saved when it was placed, and the link is cleared on both sides so the slot counts as empty.
    /// </summary>
    public void itemMiddleButtonClick(GameObject sender)
    {
        Debug.Log("itemMiddleButtonClick1");
        EkPlayModelItem modelItem = sender.GetComponent<EkPlayModelItem>();
        if (modelItem.isok)
        {
            return;
        }
        if (modelItem.selectObject == null)
        {
            return;
        }
        EkLessonManager.Instance.playAudio("spell");
        Debug.Log("itemMiddleButtonClick2");

        if (modelItem.selectObject != null)
        {
            EkPlayModelItem selectModelItem = modelItem.selectObject.GetComponent<EkPlayModelItem>();
            selectModelItem.box.SetActive(true);
            // isShow true makes MoveTo skip the text hand-off and only re-check the row, which
            // recolours it white and green because a slot is now empty.
            StartCoroutine(this.MoveTo(modelItem.selectObject, selectModelItem.oldPos, true));
            modelItem.isSelect = false;
            modelItem.selectLetter = string.Empty;
            modelItem.selectObject = null;
            modelItem.text.text = string.Empty;
            selectModelItem.selectObject = null;
        }
    }

    /// <summary>
    /// Plays the word's audio on tap. The clip is loaded once from the lesson's asset bundle and
    /// cached on the book data; if the bundle has no clip, the same name is streamed through
    /// playMP3FromWeb. A word with no mp3 name plays nothing.
    /// </summary>
    public void mp3buttonClick()
    {
        ElroLin.BookData book_data = EkLessonManager.Instance.currentBookData;
        ElroLin.ItemData item_data = EkLessonManager.Instance.bookItemData;
        EvroRo.ek_system_lesson mLesson = item_data.mLesson as EvroRo.ek_system_lesson;
        if (book_data.mENSound == null)
        {
            if (!string.IsNullOrEmpty(book_data.mMP3Name))
            {
                AssetBundleData assetBundleSound = new AssetBundleData(mLesson.Assetbundle);
                assetBundleSound.objName = book_data.mMP3Name;
                assetBundleSound.type = typeof(AudioClip);
                AssetBundleManager.Instance.LoadAssetBundle(assetBundleSound, obj =>
                {
                    if (obj != null)
                    {
                        book_data.mENSound = obj;
                        EkLessonManager.Instance.playMP3(book_data.mENSound);
                    }
                    else
                    {
                        EkLessonManager.Instance.playMP3FromWeb(book_data.mMP3Name, "allenwordmp3");
                    }
                });
            }
        }
        else
        {
            EkLessonManager.Instance.playMP3(book_data.mENSound);
        }
    }
    /// <summary>
    /// Moves a tapped tile into the first empty answer slot. A tile that is already placed is
    /// ignored, and when every slot is filled nothing moves, though the click sound still plays.
    /// </summary>
    public void itemBottomButtonClick(GameObject sender)
    {
        Debug.Log("itemBottomButtonClick");
        EkLessonManager.Instance.playAudio("spell");
        EkPlayModelItem modelItem = sender.GetComponent<EkPlayModelItem>();
        RectTransform modeltooltip = sender.GetComponent<RectTransform>();
        if (modelItem.selectObject == null)
        {
            Debug.Log("itemBottomButtonClick1");
            for (int i = 0; i < middleList.Count; i++)
            {
                GameObject firstObj = middleList[i];
                EkPlayModelItem firstModelItem = firstObj.GetComponent<EkPlayModelItem>();
                RectTransform firsttooltip = firstObj.GetComponent<RectTransform>();
                if (string.IsNullOrEmpty(firstModelItem.selectLetter))
                {
                    // Saves the tile's world position so itemMiddleButtonClick can send it back
                    // there.
                    modelItem.oldPos = sender.transform.position;
                    modelItem.selectObject = firstObj;
                    StartCoroutine(this.MoveTo(sender, firstObj.transform.position, false));
                    // The slot's selectLetter is set before the animation, so a quick second tap
                    // targets the next slot; the slot's visible text arrives later from MoveTo.
                    firstModelItem.selectLetter = modelItem.text.text;
                    firstModelItem.selectObject = sender;
                    firstModelItem.isSelect = true;
                    break;
                }
            }
        }

    }
    /// <summary>
    /// Animates a tile to targetPos and then evaluates the answer row. isShow false means the tile
    /// is going into a slot: near the end of the move its letter is copied into the slot and its
    /// box hidden. After the move the row is checked: fully filled and correct awards coins and
    /// moves on, fully filled and wrong records a wrong answer, and anything else resets the row
    /// colours.
    /// </summary>
    public IEnumerator MoveTo(GameObject obj, Vector3 targetPos, bool isShow)
    {
        obj.SetActive(true);
        // Both curves run from the start position at time 0 to the target at time 0.5, so the tile
        // reaches its target about halfway through the loop.
        AnimationCurve curveX = new AnimationCurve(new Keyframe(0, obj.transform.position.x), new Keyframe(0.5f, targetPos.x));
        AnimationCurve curveY = new AnimationCurve(new Keyframe(0, obj.transform.position.y), new Keyframe(0.5f, targetPos.y));
        curveY.AddKey(0f, obj.transform.position.y);

        float animTime = Time.time;             //获取当前时间
        Vector3 startPos = obj.transform.position;        //记录下来小人的初始位置
        // lerp grows by moveTime per second, so with 2.5 the loop ends after about 0.4 seconds and
        // the tile arrives after about 0.2.
        float moveTime = Random.Range(2.4f, 2.6f);
        float lerp = 0;

        //将保存到该obj身上的EkPlayModelItem脚本取出来
        EkPlayModelItem item_data = obj.GetComponent<EkPlayModelItem>();
        while (lerp < 1)
        {
            lerp = (Time.time - animTime) * moveTime;
            obj.transform.position = new Vector3(curveX.Evaluate(lerp), curveY.Evaluate(lerp));
            if (!isShow)
            {
                // currFloat becomes 0 once lerp passes 0.9 (about 0.36 seconds at a rate of 2.5);
                // from then on the slot shows the tile's letter and the tile's box is hidden.
                float currFloat = (1 - lerp - 0.1f) < 0 ? 0f : (1 - lerp);
                EkPlayModelItem curr_itemData = obj.GetComponent<EkPlayModelItem>();
                EkPlayModelItem select_itemData = curr_itemData.selectObject.GetComponent<EkPlayModelItem>();
                if (currFloat == 0)
                {
                    select_itemData.text.text = curr_itemData.text.text;
                    curr_itemData.box.SetActive(false);
                }
            }
            yield return new WaitForEndOfFrame();
        }
        // The check runs after every move, both into a slot and back out, so the row colours
        // always match the current state.
        bool isRight = true;
        bool isSelectOver = true;
        for (int i = 0; i < middleList.Count; i++)
        {
            GameObject firstObj = middleList[i];
            EkPlayModelItem firstModelItem = firstObj.GetComponent<EkPlayModelItem>();
            if (string.IsNullOrEmpty(firstModelItem.selectLetter))
            {
                isSelectOver = false;
            }
            // A slot still empty, or one holding a different letter, makes the answer wrong;
            // filled-in slots match because their selectLetter equals rightletter.
            if (firstModelItem.rightletter.CompareTo(firstModelItem.selectLetter) != 0)
            {
                isRight = false;
            }
        }
        if (isSelectOver)
        {
            BookData book_data = EkLessonManager.Instance.currentBookData;
            if (isRight)
            {
                for (int i = 0; i < middleList.Count; i++)
                {
                    GameObject firstObj = middleList[i];
                    EkPlayModelItem firstModelItem = firstObj.GetComponent<EkPlayModelItem>();
                    firstModelItem.text.color = ElroLin.EkLessonExtraConstant.GREEN_COLOR;
                }
                // The study counters are raised at once; the user's stored coin total rises
                // separately inside spawnCoin.
                EkEnglishWordDataSourceMgr.Get.studyCoin += 5;
                EkEnglishWordDataSourceMgr.Get.studyRight++;
                this.countRightOrWrong(book_data.mWord, book_data.mMean, true);
                EkLessonManager.Instance.updateLessonRecords(book_data, true, book_data.mWord);
                // Only after the coin animation does changeContent slide the board out and load
                // the next word, with showContent and showMenu bringing it back in.
                this.StartCoroutine(spawnCoin(null, () =>
                {
                    this.StartCoroutine(changeContent(0f));
                    this.StartCoroutine(showContent());
                    this.StartCoroutine(showMenu());
                }));
            }
            else
            {
                // Joins the slot texts in word order into the player's wrong spelling, which is
                // stored in the lesson records next to the correct word.
                string str = string.Empty;
                for (int i = 0; i < middleList.Count; i++)
                {
                    GameObject firstObj = middleList[i];
                    EkPlayModelItem firstModelItem = firstObj.GetComponent<EkPlayModelItem>();
                    firstModelItem.text.color = ElroLin.EkLessonExtraConstant.WRONG_COLOR;
                    if (i == 0)
                    {
                        str = firstModelItem.text.text;
                    }
                    else
                    {
                        str += firstModelItem.text.text;
                    }

                }
                EkEnglishWordDataSourceMgr.Get.studyWrong++;
                this.countRightOrWrong(book_data.mWord, book_data.mMean, false);
                EkLessonManager.Instance.playAudio("wrong");
                EkLessonManager.Instance.updateLessonRecords(book_data, false, str);
            }
        }
        else
        {
            // Row not complete: clears any earlier red or green by setting every slot white, then
            // makes filled-in slots green again.
            for (int i = 0; i < middleList.Count; i++)
            {
                GameObject firstObj = middleList[i];
                EkPlayModelItem firstModelItem = firstObj.GetComponent<EkPlayModelItem>();
                firstModelItem.text.color = ElroLin.EkLessonExtraConstant.WHITE_COLOR;
                if (firstModelItem.isok)
                {
                    firstModelItem.text.color = ElroLin.EkLessonExtraConstant.GREEN_COLOR;
                }

            }
        }
    }
    /// <summary>
    /// Keeps a right and wrong tally per word in the lesson manager's dictionary, keyed
    /// "word|meaning" and valued "right|wrong". An existing "2|1" becomes "2|2" after a wrong
    /// answer, and a first right answer stores "1|0".
    /// </summary>
    public void countRightOrWrong(string wordstr, string meanstr, bool isright)
    {
        string wordmeanstr = wordstr + "|" + meanstr;
        if (EkLessonManager.Instance.playRightOrWrongDictionary.ContainsKey(wordmeanstr))
        {
            string tmp = EkLessonManager.Instance.playRightOrWrongDictionary[wordmeanstr];
            string[] strlist = tmp.Split('|');
            int rightValue = int.Parse(strlist[0]);
            int wrongValue = int.Parse(strlist[1]);
            if (isright)
            {
                rightValue += 1;
            }
            else
            {
                wrongValue += 1;
            }
            string newValue = rightValue + "|" + wrongValue;
            EkLessonManager.Instance.playRightOrWrongDictionary[wordmeanstr] = newValue;
        }
        else
        {
            string newValue = "0|1";
            if (isright)
            {
                newValue = "1|0";
            }
            EkLessonManager.Instance.playRightOrWrongDictionary.Add(wordmeanstr, newValue);
        }
    }
    /// <summary>
    /// Plays the reward: two coins spawned 0.2 seconds apart fly toward the title bar's coin button
    /// and are destroyed after 0.6 seconds. Then 5 coins are added to the user's stored activity,
    /// Push is set and the data saved, and after another 0.2 seconds finish runs. sender is not
    /// read.
    /// </summary>
    IEnumerator spawnCoin(GameObject sender, FinishDelegate finish = null)
    {
        EkWordTitleBox titleBox = EkEnglishWordDataSourceMgr.Get.titlebox.GetComponent<EkWordTitleBox>();

        for (int i = 0; i < 2; i++)
        {
            GameObject coin = Instantiate(targetcoin, this.gameObject.transform.position, Quaternion.identity);
            coin.transform.SetParent(this.gameObject.transform, false);
            coin.transform.SetAsLastSibling();
            SmoothMove smoothMove = coin.transform.GetChild(0).GetComponent<SmoothMove>();
            smoothMove.targetPos = titleBox.coinButton.gameObject.transform.position;
            coin.SetActive(true);
            Destroy(coin, 0.6f);
            //每隔0.2秒生成一个
            yield return new WaitForSeconds(0.2f);
        }

        EkLessonManager.Instance.playAudio("coin");
        EkInitManager.Instance.UserActivity.Coin = EkInitManager.Instance.UserActivity.Coin + 5;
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
    /// Moves on to the next word and rebuilds the board on items that still hold the last word's
    /// state. Unless isRestart is set, the finished word moves from the new list to the old list
    /// and the next one becomes current. Trace for [A,B,C]: after A the list is [B,C] with current
    /// B. After B it is [C] with current C, the skip button is hidden and C is also moved to the
    /// old list. C is still played, and changeContent then finds the list empty and ends the game
    /// as a success.
    /// </summary>
    public void resetData(bool isRestart = false)
    {
        if (EkLessonManager.Instance.bookDataNewList.Count > 0 && !isRestart)
        {
            EkLessonManager.Instance.bookDataNewList.RemoveAt(0);
            EkLessonManager.Instance.bookDataOldList.Add(EkLessonManager.Instance.currentBookData);
            if (EkLessonManager.Instance.bookDataNewList.Count > 0)
            {
                EkLessonManager.Instance.currentBookData = EkLessonManager.Instance.bookDataNewList[0];
            }
            if (EkLessonManager.Instance.bookDataNewList.Count == 1)
            {
                EkPlayModelItem modelItem = menu.GetComponent<EkPlayModelItem>();
                modelItem.nextButton.gameObject.SetActive(false);
                EkLessonManager.Instance.bookDataNewList.RemoveAt(0);
                EkLessonManager.Instance.bookDataOldList.Add(EkLessonManager.Instance.currentBookData);
               
            }
        }
        // The rest repeats processData's puzzle building, with the same difficulty rules and the
        // same blank and hint picking.
        BookData book_data = EkLessonManager.Instance.currentBookData;

        isWrite = false;
        int difficultytype=EkLessonManager.Instance.subskilldifficultytype;
        switch (difficultytype)
        {
            case 1:
                if (book_data.mWord.Length >= 4)
                {
                    isWrite = true;
                    rowCount = Random.Range(1, 3);
                }
                else
                {
                    rowCount = 0;
                }
                if (book_data.mWord.Length <= 5)
                {
                    bottomCount = 9;
                }
                time = 30f;
                break;
            case 2:
                if (book_data.mWord.Length >= 4)
                {
                    rowCount = Random.Range(1, 3);
                }
                else
                {
                    rowCount = 0;
                }
                time = 50f;
                break;
            case 3:
                rowCount = 0;
                bottomCount = 27;
                time = 40;
                break;
        }
        Debug.Log("iswrite" + isWrite);
        m_RemainingTimeSeconds = time;
        alltime = time;
        // currentTop is not reassigned here, so the top element chosen in processData stays;
        // subskilltype 12 needs nothing because showContent plays the sound.
        if (EkLessonManager.Instance.subskilltype == 10)
        {
            
            if (book_data.mSprite == null)
            {
                EvroRo.ek_book_word tmpWord = book_data.mCurrentData as EvroRo.ek_book_word;
                EvroRo.ek_system_lesson tmpLesson = EkLessonManager.Instance.bookItemData.mLesson as EvroRo.ek_system_lesson;
                if (!string.IsNullOrEmpty(book_data.mPhotoName))
                {
                    AssetBundleData assetBundleImg = new AssetBundleData(tmpLesson.Assetbundle);
                    assetBundleImg.objName = book_data.mPhotoName;
                    assetBundleImg.type = typeof(Sprite);
                    AssetBundleManager.Instance.LoadAssetBundle(assetBundleImg, obj =>
                    {
                        if (obj != null)
                        {
                            book_data.mSprite = obj;
                            mainImage.sprite = obj as Sprite;
                        }
                        else
                        {
                            EkInitManager.Instance.processEnglishWordPicture(book_data.mPhotoName, mainImage.gameObject);
                        }
                    });
                }
            }
            else
            {
                mainImage.sprite = book_data.mSprite as Sprite;
            }
        
        }
        else if (EkLessonManager.Instance.subskilltype == 11)
        {
            mainMean.text = book_data.mMean;
        }
        EkPlayModelSelectBox selectBox = currentSelectBox.GetComponent<EkPlayModelSelectBox>();
        char[] chars = book_data.mWord.ToCharArray();

        bottomList.Clear();
        middleList.Clear();
        List<int> positionList = new List<int>();
        List<int> tmpList = new List<int>();
        for (int i = 0; i < chars.Length; i++)
        {
            string str = chars[i].ToString();
            tmpList.Add(i + 1);
            if (!ElroLin.EkLessonExtraConstant.ENGLISH_LETTERS.Contains(str))
            {
                rowCount--;
            }
        }
        for (int i = 0; i < rowCount; i++)
        {
            
            int ran = Random.Range(0, tmpList.Count);
            int position = tmpList[ran];

            positionList.Add(position);
            tmpList.RemoveAt(ran);
        }
        for (int i = 0; i < selectBox.itemList.Count; i++)
        {
            GameObject tmpobj = selectBox.itemList[i];
            EkPlayModelItem item_data = tmpobj.GetComponent<EkPlayModelItem>();
 
            // Every slot is reset to active, white, icon shown, not filled in and not linked,
            // because the previous word left some slots filled, hidden or coloured.
            item_data.text.text =string.Empty;
            tmpobj.SetActive(true);
            item_data.text.color = ElroLin.EkLessonExtraConstant.WHITE_COLOR;
            item_data.icon.enabled = true;
            item_data.isok = false;
            item_data.selectLetter = string.Empty;
            item_data.selectObject = null;
            item_data.isSelect = false;
            if (i >= chars.Length)
            {
                tmpobj.SetActive(false);
            }
            else
            {
                string key = chars[i].ToString();
                item_data.rightletter = chars[i].ToString();
                if (!ElroLin.EkLessonExtraConstant.ENGLISH_LETTERS.Contains(key))
                {
                    item_data.text.text = key;
                    item_data.icon.enabled = false;
                    item_data.isok = true;
                    item_data.selectLetter = key;
                    item_data.text.color = ElroLin.EkLessonExtraConstant.GREEN_COLOR;
                }
                else
                {
                    int a = Random.Range(0, 2);
                    int picked = positionList.Find(x => x == i + 1);

                    if (picked != 0)
                    {
                        if (isWrite )
                        {
                            item_data.text.text = string.Empty;
                            bottomList.Add(key);
                        }
                        else
                        {
                            item_data.text.text = key;
                            item_data.icon.enabled = false;
                            item_data.isok = true;
                            item_data.selectLetter = key;
                            item_data.text.color = ElroLin.EkLessonExtraConstant.GREEN_COLOR;
                        }

                    }
                    else
                    {
                        if (isWrite )
                        {
                            item_data.text.text = key;
                            item_data.icon.enabled = false;
                            item_data.isok = true;
                            item_data.selectLetter = key;
                            item_data.text.color = ElroLin.EkLessonExtraConstant.GREEN_COLOR;
                        }
                        else
                        {
                            item_data.text.text = string.Empty;
                            bottomList.Add(key);
                        }

                    }

                }
                middleList.Add(tmpobj);
                item_data.order = i;
            }
        }
        EkPlayModelSelectBox bselectBox = bottomSelectBox.GetComponent<EkPlayModelSelectBox>();
        List<string> tmplist = new List<string>(bottomList);

        int value = bottomCount - bottomList.Count;

        char[] chars2 = EkLessonExtraConstant.ENGLISH_LETTERS.ToCharArray();
        for (int i = 0; i < value; i++)
        {
            int ran = Random.Range(0, chars2.Length);
            string letter = chars2[ran].ToString();
            tmplist.Add(letter);
        }

        for (int i = 0; i < bselectBox.itemList.Count; i++)
        {
            GameObject tmpobj = bselectBox.itemList[i];
            EkPlayModelItem item_data = tmpobj.GetComponent<EkPlayModelItem>();
            item_data.text.text = string.Empty;
            // Tiles placed in the last word had their box hidden and a slot link; clearing both
            // makes them tappable again.
            item_data.selectObject = null;
            item_data.isok = false;
            item_data.box.SetActive(true);
          
                tmpobj.SetActive(true);
            
            if (i >= bottomCount)
            {
                tmpobj.SetActive(false);
            }
            else
            {
                int a = Random.Range(0, tmplist.Count);
                string letter = tmplist[a];
                item_data.text.text = letter;
                tmplist.RemoveAt(a);
            }
        }
    }
    /// <summary>
    /// Short pause before sliding the next word in; used as the finish step after a paid skip.
    /// </summary>
    public IEnumerator reShowContent()
    {
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(showContent());
        StartCoroutine(showMenu());
    }
    /// <summary>
    /// Replaces the game-over panel with a fresh inactive copy of the playgameover prefab, brings
    /// the title bar to the front, shows the clock and the skip button again, and slides the board
    /// back in.
    /// </summary>
    public void reShowContent2()
    {
        EkEnglishWordDataSourceMgr.Get.gameover.SetActive(false);
        Destroy(EkEnglishWordDataSourceMgr.Get.gameover);
        GameObject go = Instantiate(EkEnglishWordDataSourceMgr.Get.playgameover);
        go.transform.SetParent(EkEnglishWordDataSourceMgr.Get.wordPanel.transform, false);
        go.SetActive(false);
        EkEnglishWordDataSourceMgr.Get.gameover = go;

        EkEnglishWordDataSourceMgr.Get.titlebox.transform.SetAsLastSibling();
        EkWordTitleBox titleBox = EkEnglishWordDataSourceMgr.Get.titlebox.GetComponent<EkWordTitleBox>();
        titleBox.clockbar.SetActive(true);
        EkPlayModelItem modelItem = menu.GetComponent<EkPlayModelItem>();
        modelItem.nextButton.gameObject.SetActive(true);
        StartCoroutine(showContent());
        StartCoroutine(showMenu());
    }
    /// <summary>
    /// Slides the top prompt, answer row and tile pool in after half a second and starts the
    /// countdown. Grid layouts are re-enabled so the items snap back into their grid.
    /// </summary>
    public IEnumerator showContent()
    {
        yield return new WaitForSeconds(0.5f);
        GridLayoutGroup vlayout = currentSelectBox.GetComponent<GridLayoutGroup>();
        vlayout.enabled = true;
        GridLayoutGroup vlayout2 = bottomSelectBox.GetComponent<GridLayoutGroup>();
        vlayout2.enabled = true;
        Debug.Log("dddd play model 0");
        // The timer starts here, not in resetData, so the countdown does not run while the new
        // word is still off screen.
        istime = true;
        BookData book_data = EkLessonManager.Instance.currentBookData;
        GEAnim mainAnim = currentTop.GetComponent<GEAnim>();
        if (EkLessonManager.Instance.subskilltype == 12)
        {
            // For the audio prompt, the word's sound plays only once the top element has finished
            // sliding in; it uses the same load-and-cache path as mp3buttonClick.
            mainAnim.AnimDone = delegate ()
            {
                ElroLin.ItemData item_data = EkLessonManager.Instance.bookItemData;
                EvroRo.ek_system_lesson mLesson = item_data.mLesson as EvroRo.ek_system_lesson;
                if (book_data.mENSound == null)
                {
                    if (!string.IsNullOrEmpty(book_data.mMP3Name))
                    {
                        AssetBundleData assetBundleSound = new AssetBundleData(mLesson.Assetbundle);
                        assetBundleSound.objName = book_data.mMP3Name;
                        assetBundleSound.type = typeof(AudioClip);
                        AssetBundleManager.Instance.LoadAssetBundle(assetBundleSound, obj =>
                        {
                            if (obj != null)
                            {
                                book_data.mENSound = obj;
                                EkLessonManager.Instance.playMP3(book_data.mENSound);
                            }
                            else
                            {
                                EkLessonManager.Instance.playMP3FromWeb(book_data.mMP3Name,"allenwordmp3");
                            }
                        });
                    }

                }
                else
                {
                    EkLessonManager.Instance.playMP3(book_data.mENSound);
                }

            };
        }
        mainAnim.MoveIn(eGUIMove.SelfAndChildren);
        EkPlayModelSelectBox selectbox = currentSelectBox.GetComponent<EkPlayModelSelectBox>();
        GEAnim selectboxgeaim = currentSelectBox.GetComponent<GEAnim>();
        selectboxgeaim.MoveIn(eGUIMove.SelfAndChildren);
        GEAnim bottomgeaim = bottomSelectBox.GetComponent<GEAnim>();
        bottomgeaim.AnimDone = delegate ()
        {
        };
        bottomgeaim.MoveIn(eGUIMove.SelfAndChildren);
        EkLessonManager.Instance.processPlayNext();
        // Nothing follows this wait, so it only delays the end of the coroutine.
        yield return new WaitForSeconds(5f);
    }

    /// <summary>
    /// Both animations are started as coroutines: the menu buttons come in after 0.3 seconds and
    /// the board after 0.5.
    /// </summary>
    void Start()
    {
        StartCoroutine(showMenu());
        StartCoroutine(showContent());
    }
    // Update is called once per frame
    void Update()
    {
        // Counts down only while istime is true and mirrors the remaining time into the title
        // bar's clock text and slider.
        if (istime)
        {
            GameObject titlebox = EkEnglishWordDataSourceMgr.Get.titlebox;
            EkWordTitleBox titleBox = titlebox.GetComponent<EkWordTitleBox>();
            m_RemainingTimeSeconds -= Time.deltaTime;
            if (m_RemainingTimeSeconds < 0)
                m_RemainingTimeSeconds = 0;
            // The format item {00:00} means argument 0 padded to two digits; 75.4 seconds gives
            // 75/60 = 1 and 75%60 = 15, shown as "01:15".
            titleBox.clockText.text = string.Format("{00:00}", (int)m_RemainingTimeSeconds / 60)  + ":" +
                 string.Format("{00:00}", (int)m_RemainingTimeSeconds % 60);
            // Fraction of time left, so the slider empties as time runs out; after a bought minute
            // the remainder can exceed alltime and the fraction goes above 1.
            float value = m_RemainingTimeSeconds / alltime;
            titleBox.clockSlider.value = value;
            // The clamp above makes the value exactly 0, so this fires once; istime is cleared
            // before changeContent, whose handler reads !istime together with a 0 remainder as
            // running out of time.
            if (m_RemainingTimeSeconds == 0)
            {
                istime = false;
                StartCoroutine(changeContent(0.2f, () =>
                 {
                 }));
            }
        }

    }

    /// <summary>
    /// Shows the background with its circle, hides this board and shows the game-over panel with
    /// the result in issucess. Deactivating this GameObject stops its running coroutines and
    /// triggers OnDisable, which removes the tile and audio listeners.
    /// </summary>
    public void showGameOver(bool successorfailed)
    {
        GameObject background = EkEnglishWordDataSourceMgr.Get.background;
        EkBackground ekbackground = background.GetComponent<EkBackground>();
        ekbackground.circle.SetActive(true);
        background.SetActive(true);
        gameObject.SetActive(false);

        EkPlayModelGameOver gameOver = EkEnglishWordDataSourceMgr.Get.gameover.GetComponent<EkPlayModelGameOver>();
        EkEnglishWordDataSourceMgr.Get.issucess = successorfailed;

        EkEnglishWordDataSourceMgr.Get.gameover.SetActive(true);
    }

    /// <summary>
    /// Wires, once per instance, the notice window's buy and close buttons, the other prompt
    /// window's close button, the title bar's coin button and the coin-exchange window. The
    /// exchange slider's maximum starts at the user's diamond count.
    /// </summary>
    public void processPrompt()
    {
        GameObject prompt1 = EkEnglishWordDataSourceMgr.Get.promptWindow;
        GameObject prompt2 = EkEnglishWordDataSourceMgr.Get.promptNotice;
           
        EkPlayModelItem prompt_data = prompt1.GetComponent<EkPlayModelItem>();
        EkPlayModelItem prompt2_Data = prompt2.GetComponent<EkPlayModelItem>();
        prompt2_Data.promptBuyText.text = buycoin.ToString();
        prompt2_Data.promptBuyButton.onClick.AddListener(delegate ()
        {
            promptBuyButtonClick(prompt2);
        });
        prompt2_Data.promptCloseButton.onClick.AddListener(delegate ()
        {
            promtCloseButtonClick(prompt2);
        });
        prompt_data.promptCloseButton.onClick.AddListener(delegate ()
        {
            promtCloseButtonClick(prompt1);
        });

        EkWordTitleBox titleBox = EkEnglishWordDataSourceMgr.Get.titlebox.GetComponent<EkWordTitleBox>();
        titleBox.coinButton.onClick.AddListener(delegate ()
        {
            coinButtonClick();
        });


        GameObject promptcoin1 = EkEnglishWordDataSourceMgr.Get.promptCoin;
       
        EkPlayModelItem promptCoin_Item = promptcoin1.GetComponent<EkPlayModelItem>();
        promptCoin_Item.coinSlider.maxValue = (float)EkInitManager.Instance.UserActivity.Diamond;
        promptCoin_Item.coinCloseButton.onClick.AddListener(delegate ()
        {
            promtCloseButtonClick(promptcoin1);
        });

        promptCoin_Item.coinSlider.onValueChanged.AddListener(delegate (float x)
        {
            coinValueChanged(promptcoin1);
        });
        promptCoin_Item.coinBuyButton.onClick.AddListener(delegate ()
        {
            coinBuyButtonClick();
        });

    }
    /// <summary>
    /// Opens the coin-exchange window under the mask with the slider and input at 0 and the maximum
    /// set to the current diamond count; the buy button is disabled when no diamonds are left.
    /// </summary>
    public void coinButtonClick()
    {
        EkLessonManager.Instance.playAudio("subclick");
        Image mask_img = EkEnglishWordDataSourceMgr.Get.mask.GetComponent<Image>();
        mask_img.enabled = true;
        GameObject promptCoin = EkEnglishWordDataSourceMgr.Get.promptCoin;
        EkPlayModelItem promptCoin_Item = promptCoin.GetComponent<EkPlayModelItem>();
        promptCoin_Item.coinSlider.maxValue = (float)EkInitManager.Instance.UserActivity.Diamond;
        promptCoin_Item.coinInputField.text = "0";
        promptCoin_Item.coinSlider.value = 0f;
        promptCoin_Item.maxText.text = EkInitManager.Instance.UserActivity.Diamond.ToString();
        if (EkInitManager.Instance.UserActivity.Diamond <= 0)
        {
            promptCoin_Item.coinBuyButton.interactable = false;
        }
        else
        {
            promptCoin_Item.coinBuyButton.interactable = true;
        }
        GAui promptWindowAnim = promptCoin.GetComponent<GAui>();
        promptWindowAnim.Reset();
        promptWindowAnim.MoveIn();
    }

    /// <summary>
    /// Exchanges the number of diamonds typed in the input field for coins at 10 coins per diamond.
    /// Example: 3 diamonds and an input of 2 give +20 coins and leave 1 diamond. An amount above
    /// the balance only resets the input and slider to 0. After a trade the window is refreshed to
    /// the new balance.
    /// </summary>
    public void coinBuyButtonClick()
    {
        EkLessonManager.Instance.playAudio("coin");
        GameObject promptcoin = EkEnglishWordDataSourceMgr.Get.promptCoin;
        EkPlayModelItem promptCoin_Item = promptcoin.GetComponent<EkPlayModelItem>();
        // int.Parse needs a whole number; coinValueChanged fills the field from the slider's
        // value.
        int value = int.Parse(promptCoin_Item.coinInputField.text);
        int diamond = EkInitManager.Instance.UserActivity.Diamond - value;
        if (diamond < 0)
        {
            promptCoin_Item.coinInputField.text = "0";
            promptCoin_Item.coinSlider.value = 0f;
            return;
        }
        EkInitManager.Instance.UserActivity.Coin = EkInitManager.Instance.UserActivity.Coin + (value * 10);
        EkInitManager.Instance.UserActivity.Diamond = EkInitManager.Instance.UserActivity.Diamond - value;
        EkInitManager.Instance.UserActivity.Push = 1;
        EkInitManager.Instance.updateData_ek_user_activity(EkInitManager.Instance.UserActivity);
        promptCoin_Item.coinSlider.maxValue = (float)EkInitManager.Instance.UserActivity.Diamond;
        promptCoin_Item.coinInputField.text = "0";
        promptCoin_Item.coinSlider.value = 0f;
        promptCoin_Item.maxText.text = EkInitManager.Instance.UserActivity.Diamond.ToString();

        if (EkInitManager.Instance.UserActivity.Diamond <= 0)
        {
            promptCoin_Item.coinBuyButton.interactable = false;
        }
        else
        {
            promptCoin_Item.coinBuyButton.interactable = true;
        }
    }
    /// <summary>
    /// Mirrors the exchange slider's value into the input field so coinBuyButtonClick can read the
    /// amount from the field.
    /// </summary>
    public void coinValueChanged(GameObject sender)
    {
        EkPlayModelItem item_data = sender.GetComponent<EkPlayModelItem>();
        item_data.coinInputField.text = item_data.coinSlider.value.ToString();
    }

    /// <summary>
    /// Confirms the pending purchase in buytype, priced at 20, 50 or 80 coins. If the user has too
    /// few coins, the notice closes and the coin-exchange window opens instead, leaving the mask
    /// on. Otherwise the action runs in the notice's AnimDone, once it has slid out, and deducts
    /// the price there.
    /// </summary>
    public void promptBuyButtonClick(GameObject sender)
    {
        bool isnotenough = false;
        if (buytype == 1 && EkInitManager.Instance.UserActivity.Coin < 20)
        {
            isnotenough = true;
        }
        if (buytype == 2 && EkInitManager.Instance.UserActivity.Coin < 50)
        {
            isnotenough = true;
        }
        if (buytype == 3 && EkInitManager.Instance.UserActivity.Coin < 80)
        {
            isnotenough = true;
        }
        if (isnotenough)
        {
            GAui msender = sender.GetComponent<GAui>();

            // Opening the exchange only after the notice has left keeps the two windows from
            // animating over each other.
            msender.AnimDone = () =>
            {
                this.coinButtonClick();
               
            };
            msender.MoveOut();
            return;
        }
        EkLessonManager.Instance.playAudio("subclick");
        if (buytype == 1)
        {
            GAui msender = sender.GetComponent<GAui>();
            msender.AnimDone = () =>
            {
                Debug.Log("removeComplete");
                Image mask_img = EkEnglishWordDataSourceMgr.Get.mask.GetComponent<Image>();
                mask_img.enabled = false;
                // Picks a random decoy, marks it filled, plays the poof effect on it and hides its
                // box. Coins are deducted only when a decoy was found.
                if (wrongList.Count > 0)
                {
                    int a = Random.Range(0, wrongList.Count);
                    GameObject firstObj = wrongList[a];
                    EkPlayModelItem firstModelItem = firstObj.GetComponent<EkPlayModelItem>();
                    firstModelItem.isok = true;
                    RectTransform firsttooltip = firstObj.GetComponent<RectTransform>();
                    IceCrash(firsttooltip.position, firstObj);
                    firstModelItem.box.SetActive(false);
                    EkInitManager.Instance.UserActivity.Coin = EkInitManager.Instance.UserActivity.Coin - 20;
                    EkInitManager.Instance.UserActivity.Push = 1;
                    EkInitManager.Instance.updateData_ek_user_activity(EkInitManager.Instance.UserActivity);
                }
                buytype = -1;
            };
            msender.MoveOut();
        }
        if (buytype == 2)
        {
            GAui msender = sender.GetComponent<GAui>();
            msender.AnimDone = () =>
            {
                Debug.Log("removeComplete");
                Image mask_img = EkEnglishWordDataSourceMgr.Get.mask.GetComponent<Image>();
                mask_img.enabled = false;
              
                // Adds a minute to the remaining time; alltime is unchanged, so the clock slider's
                // fraction goes above 1 until the extra time is used.
                m_RemainingTimeSeconds = m_RemainingTimeSeconds + 60f;
                EkInitManager.Instance.UserActivity.Coin = EkInitManager.Instance.UserActivity.Coin - 50;
                EkInitManager.Instance.UserActivity.Push = 1;
                EkInitManager.Instance.updateData_ek_user_activity(EkInitManager.Instance.UserActivity);
                buytype = -1;
            };
            msender.MoveOut();
        }
        if (buytype == 3)
        {
            GAui msender = sender.GetComponent<GAui>();
            msender.AnimDone = () =>
            {
                Debug.Log("removeComplete");
                Image mask_img = EkEnglishWordDataSourceMgr.Get.mask.GetComponent<Image>();
                mask_img.enabled = false;
                EkPlayModelSelectBox selectBox = currentSelectBox.GetComponent<EkPlayModelSelectBox>();

                for (int i = 0; i < selectBox.itemList.Count; i++)
                {
                    GameObject tmpobj = selectBox.itemList[i];
                    EkPlayModelItem item_data = tmpobj.GetComponent<EkPlayModelItem>();
                    // Shows the correct letter in the wrong colour in every slot not filled in;
                    // slots beyond the word have an empty rightletter and are skipped.
                    if (!item_data.isok && !string.IsNullOrEmpty(item_data.rightletter))
                    {
                        item_data.text.text = item_data.rightletter;
                        item_data.text.color = ElroLin.EkLessonExtraConstant.WRONG_COLOR;
                    }
                }
                // Skipping goes through the normal word change: with words left, changeContent
                // calls resetData and then reShowContent slides the next word in; with none left,
                // the game ends.
                StartCoroutine(changeContent(0.5f, () =>
                {
                    StartCoroutine(reShowContent());
                }));
                EkInitManager.Instance.UserActivity.Coin = EkInitManager.Instance.UserActivity.Coin - 80;
                EkInitManager.Instance.UserActivity.Push = 1;
                EkInitManager.Instance.updateData_ek_user_activity(EkInitManager.Instance.UserActivity);
                buytype = -1;
            };
            msender.MoveOut();
        }
    }
    /// <summary>
    /// Slides a prompt window out and turns the input-blocking mask off once it has gone; buytype
    /// is left as it was.
    /// </summary>
    public void promtCloseButtonClick(GameObject sender)
    {
        EkLessonManager.Instance.playAudio("subclick");
        GAui msender = sender.GetComponent<GAui>();
        msender.AnimDone = () =>
        {
            Image mask_img = EkEnglishWordDataSourceMgr.Get.mask.GetComponent<Image>();
            mask_img.enabled = false;
        };
        msender.MoveOut();
    }

    /// <summary>
    /// Shows a 90x90 poof effect as a child of the given tile at its position and destroys it after
    /// one second.
    /// </summary>
    public void IceCrash(Vector3 pos, GameObject parent)
    {
        GameObject go = Instantiate(poof);
        RectTransform tooltip = go.GetComponent<RectTransform>();
        Vector2 sizedelta = tooltip.sizeDelta;
        sizedelta.x = 90f;
        sizedelta.y = 90f;
        tooltip.sizeDelta = sizedelta;
        go.transform.SetParent(parent.transform, false);
        tooltip.position = pos;
        Destroy(go, 1f);
    }

    /// <summary>
    /// Moves the select boxes and menu buttons to follow the middle panel's final height, measured
    /// against a 600 reference, then turns on their slide animations and click listeners.
    /// </summary>
    private void initMenu()
    {
        EkPlayModelItem modelItem = menu.GetComponent<EkPlayModelItem>();
        RectTransform menu_rect = menu.GetComponent<RectTransform>();
        RectTransform middle_rect = middle.GetComponent<RectTransform>();
        float midTaget = 600;
        // Offset is 600 minus the middle height: a 1260-high middle gives -660, moving the bottom
        // box and buttons down by 660 and the answer row by half of that, 330.
        float movetaget = midTaget - middle_rect.sizeDelta.y;

        RectTransform backButton_rtr = modelItem.backButton.gameObject.GetComponent<RectTransform>();
        RectTransform removeButton_rtr = modelItem.removeButton.gameObject.GetComponent<RectTransform>();
        RectTransform promptButton_rtr = modelItem.promptButton.gameObject.GetComponent<RectTransform>();
        RectTransform nextButton_rtr = modelItem.nextButton.gameObject.GetComponent<RectTransform>();

        RectTransform currentSelectBox_rtr = currentSelectBox.GetComponent<RectTransform>();
        Vector3 vect = currentSelectBox_rtr.anchoredPosition;
        vect.y = vect.y + movetaget / 2;
        currentSelectBox_rtr.anchoredPosition = vect;

        RectTransform bottomSelectBox_rtr = bottomSelectBox.GetComponent<RectTransform>();
        Vector3 vect2 = bottomSelectBox_rtr.anchoredPosition;
        vect2.y = vect2.y + movetaget;
        bottomSelectBox_rtr.anchoredPosition = vect2;

        Vector3 vectT = backButton_rtr.anchoredPosition;
        vectT.y = vectT.y + movetaget;
        backButton_rtr.anchoredPosition = vectT;

        Vector3 vectT1 = removeButton_rtr.anchoredPosition;
        vectT1.y = vectT1.y + movetaget;
        removeButton_rtr.anchoredPosition = vectT1;

        Vector3 vectT2 = promptButton_rtr.anchoredPosition;
        vectT2.y = vectT2.y + movetaget;
        promptButton_rtr.anchoredPosition = vectT2;

        Vector3 vectT3 = nextButton_rtr.anchoredPosition;
        vectT3.y = vectT3.y + movetaget;
        nextButton_rtr.anchoredPosition =vectT3;

        HorizontalLayoutGroup m_menu_layout = menu.GetComponent<HorizontalLayoutGroup>();
        // The horizontal layout is disabled so it does not override the button positions set just
        // above.
        m_menu_layout.enabled = false;
        menu.SetActive(true);
        GEAnim geanim1 = modelItem.backButton.gameObject.GetComponent<GEAnim>();
        GEAnim geanim2 = modelItem.removeButton.gameObject.GetComponent<GEAnim>();
        GEAnim geanim3 = modelItem.promptButton.gameObject.GetComponent<GEAnim>();
        GEAnim geanim4 = modelItem.nextButton.gameObject.GetComponent<GEAnim>();
        geanim1.enabled = true;
        geanim2.enabled = true;
        geanim3.enabled = true;
        geanim4.enabled = true;

        modelItem.backButton.onClick.AddListener(delegate ()
          {
              backButtonClick();
          });
        modelItem.removeButton.onClick.AddListener(delegate ()
        {
            removeButtonClick();
        });
        modelItem.promptButton.onClick.AddListener(delegate ()
        {
            promptButtonClick();
        });
        modelItem.nextButton.onClick.AddListener(delegate ()
        {
            nextButtonClick();
        });
    }
    /// <summary>
    /// Plays the click sound and passes the tap to the scene controller's OnTap.
    /// </summary>
    public void backButtonClick()
    {
        EkLessonManager.Instance.playAudio("mainclick");
        EkWordSceneController sc = EkEnglishWordDataSourceMgr.Get.GetComponent<EkWordSceneController>();
        sc.OnTap();
    }
    /// <summary>
    /// Prepares the remove-a-decoy notice. Every unplaced, non-empty tile not filled in either uses
    /// up one matching copy of a needed letter or is counted as a decoy. Example: needed ["p","e"]
    /// and tiles p, x, e, p, k give decoys x, the second p and k. With two or fewer decoys the buy
    /// button is disabled and the notice text is changed.
    /// </summary>
    public void removeButtonClick()
    {
        EkLessonManager.Instance.playAudio("mainclick");
        buytype = 1;
        GameObject prompt_obj = EkEnglishWordDataSourceMgr.Get.promptNotice;

        EkPlayModelItem prompt_item = prompt_obj.GetComponent<EkPlayModelItem>();
        prompt_item.promptContentText.text = "删除一个错误的选项？";
        prompt_item.promptBuyText.text = "20";
        bool enabled = true;

        wrongList.Clear();
        EkPlayModelSelectBox selectBox = bottomSelectBox.GetComponent<EkPlayModelSelectBox>();

        // The copy lets each needed letter protect only one tile, so duplicate tiles beyond the
        // needed count are treated as decoys.
        List<string> tmplist = new List<string>(bottomList);
        for (int i = 0; i < selectBox.itemList.Count; i++)
        {
            GameObject tmpobj = selectBox.itemList[i];
            EkPlayModelItem modelItem = tmpobj.GetComponent<EkPlayModelItem>();
            if (!modelItem.isok && !string.IsNullOrEmpty(modelItem.text.text) && modelItem.selectObject == null)
            {
                if (tmplist.Count > 0)
                {
                    string letter = tmplist.Find(x => x == modelItem.text.text);
                    if (letter != null)
                    {
                        tmplist.Remove(letter);
                    }
                    else
                    {
                        wrongList.Add(tmpobj);
                    }
                }
                else
                {
                    wrongList.Add(tmpobj);
                }
            }
        }
        if (wrongList.Count - 2 <= 0)
        {
            prompt_item.promptContentText.text = "不能再删除了，再删就是答案了！";
            enabled = false;
        }
        if (!enabled) {
            prompt_item.promptBuyButton.interactable = false;
        }
        else
        {
            prompt_item.promptBuyButton.interactable = true;
        }
        
        Image mask_img = EkEnglishWordDataSourceMgr.Get.mask.GetComponent<Image>();
        mask_img.enabled = true;
      
        GAui promptWindowAnim = prompt_obj.GetComponent<GAui>();
        promptWindowAnim.Reset();
        promptWindowAnim.MoveIn();
    }
    /// <summary>
    /// Prepares the notice for buying extra time at 50 coins; the buy button is always enabled, and
    /// the coin check happens on confirm.
    /// </summary>
    public void promptButtonClick()
    {
        EkLessonManager.Instance.playAudio("mainclick");
        buytype = 2;
        GameObject prompt_obj = EkEnglishWordDataSourceMgr.Get.promptNotice;
            EkPlayModelItem prompt_item = prompt_obj.GetComponent<EkPlayModelItem>();
        prompt_item.promptContentText.text = "加时1分钟?";
        prompt_item.promptBuyText.text = "50";
        prompt_item.promptBuyButton.interactable = true;

        Image mask_img = EkEnglishWordDataSourceMgr.Get.mask.GetComponent<Image>();
            mask_img.enabled = true;
        
        GAui promptWindowAnim = prompt_obj.GetComponent<GAui>();
        promptWindowAnim.Reset();
            promptWindowAnim.MoveIn();

    }
    /// <summary>
    /// Prepares the notice for skipping the word at 80 coins; promptBuyButtonClick carries out the
    /// skip after the notice slides out.
    /// </summary>
    public void nextButtonClick()
    {
        EkLessonManager.Instance.playAudio("mainclick");
        buytype = 3;
        GameObject prompt_obj = EkEnglishWordDataSourceMgr.Get.promptNotice;

        EkPlayModelItem prompt_item = prompt_obj.GetComponent<EkPlayModelItem>();
        prompt_item.promptBuyButton.interactable = true;
        prompt_item.promptContentText.text = "您确定要跳过这个单词?";
        prompt_item.promptBuyText.text = "80";
        Image mask_img = EkEnglishWordDataSourceMgr.Get.mask.GetComponent<Image>();
        mask_img.enabled = true;
        
        GAui promptWindowAnim = prompt_obj.GetComponent<GAui>();
        promptWindowAnim.Reset();
        promptWindowAnim.MoveIn();

    }

    /// <summary>
    /// After the given delay, slides out the menu buttons, top prompt, answer row and tile pool.
    /// When the tile pool's slide-out ends, the game ends if no words are left (success) or time
    /// ran out (failure); otherwise the timer stops, resetData loads the next word and finish runs.
    /// </summary>
    IEnumerator changeContent(float time = 0.2f, FinishDelegate finish = null)
    {
        yield return new WaitForSeconds(time);
        GridLayoutGroup vlayout = currentSelectBox.GetComponent<GridLayoutGroup>();
        vlayout.enabled = true;
        GridLayoutGroup vlayout2 = bottomSelectBox.GetComponent<GridLayoutGroup>();
        vlayout2.enabled = true;

        EkPlayModelItem modelItem = menu.GetComponent<EkPlayModelItem>();
        GEAnim geanim1 = modelItem.backButton.gameObject.GetComponent<GEAnim>();
        GEAnim geanim2 = modelItem.removeButton.gameObject.GetComponent<GEAnim>();
        GEAnim geanim3 = modelItem.promptButton.gameObject.GetComponent<GEAnim>();
        GEAnim geanim4 = modelItem.nextButton.gameObject.GetComponent<GEAnim>();
        geanim1.MoveOut(eGUIMove.SelfAndChildren);
        geanim2.MoveOut(eGUIMove.SelfAndChildren);
        geanim3.MoveOut(eGUIMove.SelfAndChildren);
        geanim4.MoveOut(eGUIMove.SelfAndChildren);
        GEAnim mainAnim = currentTop.GetComponent<GEAnim>();
        mainAnim.MoveOut(eGUIMove.SelfAndChildren);
        EkPlayModelSelectBox selectbox = currentSelectBox.GetComponent<EkPlayModelSelectBox>();
        GEAnim selectboxgeaim = currentSelectBox.GetComponent<GEAnim>();
        selectboxgeaim.MoveOut(eGUIMove.SelfAndChildren);
        GEAnim bottomgeaim = bottomSelectBox.GetComponent<GEAnim>();
        bottomgeaim.AnimDone = delegate () {
            // A paid skip arrives here with istime still true and time left, so it takes the
            // next-word branch unless the word list is empty.
            if ((EkLessonManager.Instance.bookDataNewList.Count == 0) || (!istime && m_RemainingTimeSeconds == 0))
            {
                bool sucess = false;
                if ((EkLessonManager.Instance.bookDataNewList.Count == 0))
                {
                    sucess = true;
                }
               
                // At game end all words go back into the old list, which is passed through
                // RandomSortList to become the new list; its first entry becomes current and the
                // old list is emptied, ready for a replay.
                EkLessonManager.Instance.bookDataOldList.AddRange(EkLessonManager.Instance.bookDataNewList);
               
                EkLessonManager.Instance.bookDataNewList = JsonUtil.RandomSortList<BookData>(EkLessonManager.Instance.bookDataOldList);

                Debug.Log("restart:" + EkLessonManager.Instance.bookDataNewList.Count);
                EkLessonManager.Instance.currentBookData = EkLessonManager.Instance.bookDataNewList[0];
                EkLessonManager.Instance.bookDataOldList.Clear();
                GameObject titlebox = EkEnglishWordDataSourceMgr.Get.titlebox;
                EkWordTitleBox titleBox = titlebox.GetComponent<EkWordTitleBox>();
                titleBox.clockbar.SetActive(false);

                showGameOver(sucess);
            }
            else {
                // Stops the countdown until showContent starts it again for the new word.
                istime = false;
                this.resetData(false);
                if (finish != null)
                {
                    finish();
                    finish = null;
                }
            }

        };
        bottomgeaim.MoveOut(eGUIMove.SelfAndChildren);
    }

    /// <summary>
    /// After 0.3 seconds, slides the four menu buttons back in; Start and reShowContent run it
    /// together with showContent.
    /// </summary>
    IEnumerator showMenu()
    {
        yield return new WaitForSeconds(0.3f);
        EkPlayModelItem modelItem = menu.GetComponent<EkPlayModelItem>();
        GEAnim geanim1 = modelItem.backButton.gameObject.GetComponent<GEAnim>();
        GEAnim geanim2 = modelItem.removeButton.gameObject.GetComponent<GEAnim>();
        GEAnim geanim3 = modelItem.promptButton.gameObject.GetComponent<GEAnim>();
        GEAnim geanim4 = modelItem.nextButton.gameObject.GetComponent<GEAnim>();
        geanim1.MoveIn(eGUIMove.SelfAndChildren);
        geanim2.MoveIn(eGUIMove.SelfAndChildren);
        geanim3.MoveIn(eGUIMove.SelfAndChildren);
        geanim4.MoveIn(eGUIMove.SelfAndChildren);
    }
}
