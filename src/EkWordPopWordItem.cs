/*
 * Shows a popup card for the lesson's current word. Awake copies
 * EkLessonManager.Instance.currentBookData into currentData and fills in the meaning text and the
 * picture, so Start can later read mWord from it. Start records where the word, brain and yincang
 * objects rest, moves them away and plays the word's sound. Update then runs a one-time intro
 * animation through count stages 0 to 6. A tap on the word starts a flip that swaps the text
 * between word and meaning, while the yincang and brain buttons hand this card to an EkWordBrain
 * and end the drag on the sibling EkWordMainBox.
 */
using ElroLin;
using EvroRo;
using CydeLin;
using UnityEngine;
using UnityEngine.UI;

public class EkWordPopWordItem : MonoBehaviour {

    public GameObject arrow1;
    public GameObject yincang;
    public GameObject yincangbtn;
    public GameObject arrow2;
    public GameObject brain;
    public GameObject brainbtn;
    public GameObject wordscrollview;
    public GameObject knowlegescrollview;
    public GameObject word;
    public Image wordImage;
    public Text wordMeanText;
    public GameObject detail;
    public GameObject sentencebox1;
    public GameObject sentencebox2;
    private Vector3 wordOriginPos;
    private Vector3 wordScrollViewOriginPos;
    private Vector3 brainOriginPos;
    private Vector3 yincangOriginPos;
    /// <summary>
    /// Seconds spent in the current intro stage, and that stage from 0 to 6; every stage change
    /// resets time to zero.
    /// </summary>
    private float time;
    private int count;
    /// <summary>
    /// Base duration unit in seconds: with 1, intro stages 0 to 5 last 2, 0.5, 1.2, 1, 1 and 1
    /// seconds, and each flip step lasts 1 second.
    /// </summary>
    private float timeLeft = 1f;
    private Text wordText;
    private BookData currentData;
    private bool isChange;
    private int changeCount;
    private float changeTime;

    private void OnEnable() {
        Button wordButton = word.GetComponent<Button>();
        wordButton.onClick.AddListener(delegate () {
            wordButtonClick();
        });
        Button yincangButton = yincang.GetComponent<Button>();
        yincangButton.onClick.AddListener(delegate () {
            yincangButtonClick();
        });
        Button yincangBtn = yincangbtn.GetComponent<Button>();
        yincangBtn.onClick.AddListener(delegate () {
            yincangButtonClick();
        });
        Button studyBtn = brainbtn.GetComponent<Button>();
        studyBtn.onClick.AddListener(delegate () {
            studyButtonClick();
        });
    }
    private void Awake() {
        processWordData();
    }

    /// <summary>
    /// Resolves the picture in three tiers. A sprite already cached in bookdata.mSprite is used at
    /// once. Otherwise the sprite is loaded by name from the current lesson's asset bundle and
    /// cached back into bookdata, so later cards skip the load. If the bundle returns null,
    /// EkInitManager.processEnglishWordPicture handles wordImage instead. An empty photo name hides
    /// the image.
    /// </summary>
    private void processWordData() {
        BookData bookdata = EkLessonManager.Instance.currentBookData;
        currentData = bookdata;
        EkLessonManager.Instance.newcount = 0;
        wordMeanText.text = currentData.mMean;
        if (!string.IsNullOrEmpty(bookdata.mPhotoName)) {
            if (bookdata.mSprite != null) {
                wordImage.sprite = bookdata.mSprite as Sprite;
            } else {
                ek_system_lesson lesson = EkLessonManager.Instance.bookItemData.mLesson as ek_system_lesson;
                AssetBundleData abd = new AssetBundleData(lesson.Assetbundle);
                abd.objName = bookdata.mPhotoName;
                abd.type = typeof(Sprite);
                AssetBundleManager.Instance.LoadAssetBundle(abd, delegate (System.Object obj) {
                    if (obj != null) {
                        bookdata.mSprite = obj;
                        wordImage.sprite = bookdata.mSprite as Sprite;
                    }
                    else {
                        EkInitManager.Instance.processEnglishWordPicture(bookdata.mPhotoName, wordImage.gameObject);
                    }
                });
            }
        }
        else {
            wordImage.gameObject.SetActive(false);
        }
    }

	// Use this for initialization
	void Start () {
        // Resting world positions are read before anchoredPosition moves each object away: brain
        // to (0, -600), yincang to (0, 600) and the word to (0, 280). Update stages 2 and 3 move
        // them back.
        RectTransform brainRect = brain.GetComponent<RectTransform>();
        brainOriginPos = brain.transform.position;
        brainRect.anchoredPosition = new Vector3(0, -600, 0);
        RectTransform yincangRect = yincang.GetComponent<RectTransform>();
        yincangOriginPos = yincang.transform.position;
        yincangRect.anchoredPosition = new Vector3(0, 600, 0);
        wordScrollViewOriginPos = wordscrollview.transform.position;
        RectTransform wordRect = word.GetComponent<RectTransform>();
        wordOriginPos = word.transform.position;
        wordRect.anchoredPosition = new Vector3(0, 280, 0);
        Vector3 temp = word.transform.position;
        // Zero scale hides the word until stage 0 grows it. The first child's Text shows the word
        // first, and stage 1 swaps in the meaning.
        word.transform.localScale = Vector3.zero;
        wordText = word.transform.GetChild(0).gameObject.GetComponent<Text>();
        wordText.text = currentData.mWord;

        ItemData bookItemData = EkLessonManager.Instance.bookItemData;
        ek_system_lesson lesson = bookItemData.mLesson as ek_system_lesson;
        BookData data = currentData;
        // Plays the word once when the card opens. A cached mENSound plays directly. Otherwise, if
        // an MP3 name exists, the clip is loaded from the lesson bundle, cached for stage 4 and
        // word taps, and played, with playMP3FromWeb as the fallback when the bundle returns null.
        if (data.mENSound == null) {
            if (!string.IsNullOrEmpty(data.mMP3Name)) {
                AssetBundleData abd = new AssetBundleData(lesson.Assetbundle);
                abd.objName = data.mMP3Name;
                abd.type = typeof(AudioClip);
                AssetBundleManager.Instance.LoadAssetBundle(abd, delegate (System.Object obj) {
                    if (obj != null) {
                        data.mENSound = obj;
                        EkLessonManager.Instance.playMP3(data.mENSound);
                    }
                    else {
                        EkLessonManager.Instance.playMP3FromWeb(data.mMP3Name, "allenwordmp3");
                    }
                });
            }
        }
        else {
            EkLessonManager.Instance.playMP3(data.mENSound);
        }
    }

    // Update is called once per frame
    void Update () {
        // Stages are checked in order within one frame, so when a stage ends and zeroes time, the
        // next stage starts in that same frame. Example with timeLeft 1: stage 0 grows the scale
        // from zero at 2.5 per second, reaches 1.3 after about 0.52 s, then holds until 2 s have
        // passed.
        time += Time.deltaTime;
        word.SetActive(true);
        if (count == 0) {
            if (time < timeLeft * 2) {
                word.transform.localScale = Vector3.MoveTowards(word.transform.localScale, new Vector3(1.3f, 1.3f, 1.3f), 2.5f * Time.deltaTime);
            } else {
                count = 1;
                time = 0;
            }
        }
        if (count == 1) {
            if (time < timeLeft*0.5f) {
                word.transform.localScale = Vector3.MoveTowards(word.transform.localScale, Vector3.zero, 5f * Time.deltaTime);
            } else {
                wordText.text = currentData.mMean;
                count = 2;
                time = 0;
            }
        }
        // Over 1.2 s the meaning grows to 1.2 while the word moves at 700 units per second back to
        // the position captured in Start; then the scroll view, brain and yincang are shown.
        if (count == 2) {
            if (time < timeLeft+0.2f) {
                word.transform.localScale = Vector3.MoveTowards(word.transform.localScale, new Vector3(1.2f, 1.2f, 1.2f), 2f * Time.deltaTime);
                word.transform.position = Vector3.MoveTowards(word.transform.position, wordOriginPos, 700 * Time.deltaTime);
            } else {
                wordscrollview.SetActive(true);
                brain.SetActive(true);
                yincang.SetActive(true);
                count = 3;
                time = 0;
            }
        }
        if (count == 3) {
            if (time < timeLeft) {
                brain.transform.position = Vector3.MoveTowards(brain.transform.position, brainOriginPos, 1000 * Time.deltaTime);
                yincang.transform.position = Vector3.MoveTowards(yincang.transform.position, yincangOriginPos, 1000 * Time.deltaTime);
            } else {
                count = 4;
                time = 0;
            }
        }
        // Flattens the y scale to zero, then swaps the text back to the word and replays its sound
        // if a clip was cached.
        if (count == 4) {
            if (time < timeLeft) {
                word.transform.localScale = Vector3.MoveTowards(word.transform.localScale, new Vector3(1f,0f,1f), 8f*Time.deltaTime);
            } else {
                wordText.text = currentData.mWord;
                if (currentData.mENSound != null) {
                    EkLessonManager.Instance.playMP3(currentData.mENSound);
                }
                count = 5;
                time = 0;
            }
        }
        if (count == 5) {
            if (time < timeLeft) {
                word.transform.localScale = Vector3.MoveTowards(word.transform.localScale, new Vector3(1.2f, 1.2f, 1f), 4f * Time.deltaTime);
            } else {
                count = 6;
                time = 0;
            }
        }

        // This stage has no exit. After 0.01 s the yincang and brain buttons appear and after 0.02
        // s the arrows do, with SetActive repeated every frame.
        if (count == 6) {
            if (time > timeLeft * 0.01f) {
                yincangbtn.SetActive(true);
                brainbtn.SetActive(true);
            }
            if (time > timeLeft * 0.02f) {
                arrow1.SetActive(true);
                arrow2.SetActive(true);
            }
        }
        if (isChange) {
            changeMeanOrWord();
        }
    }

    /// <summary>
    /// A tap during a running flip does not restart it, but the sound still replays on every tap
    /// when a clip is cached.
    /// </summary>
    void wordButtonClick() {
        if (!isChange) {
            changeTime = 0f;
            changeCount = 10;
            isChange = true;
        }
        if (currentData.mENSound != null) {
            EkLessonManager.Instance.playMP3(currentData.mENSound);
        }
    }

    /// <summary>
    /// Hands this card to the EkWordBrain on yincang and sets isYinCangClick on EkWordMainBox
    /// before calling OnDragEnd. It also marks the shared BookData with mYincang = 1.
    /// </summary>
    void yincangButtonClick() {
        EkWordBrain brainScript = yincang.GetComponent<EkWordBrain>();
        brainScript.otherObject = this.gameObject;
        EkWordMainBox mainBoxScript = this.gameObject.GetComponent<EkWordMainBox>();
        mainBoxScript.isYinCangClick = true;
        mainBoxScript.OnDragEnd();
        currentData.mYincang = 1;
    }

    /// <summary>
    /// Same hand-off as yincangButtonClick, but to the EkWordBrain on brain, and mYincang stays
    /// unchanged.
    /// </summary>
    void studyButtonClick() {
        Debug.Log("studyButtonClick");
        EkWordBrain brainScript = brain.GetComponent<EkWordBrain>();
        brainScript.otherObject = this.gameObject;
        EkWordMainBox mainBoxScript = this.gameObject.GetComponent<EkWordMainBox>();
        mainBoxScript.isYinCangClick = true;
        mainBoxScript.OnDragEnd();
    }

    /// <summary>
    /// Step 10 flattens the word for timeLeft seconds, then toggles the text: if it currently
    /// equals mWord (CompareTo returns 0) it becomes mMean, otherwise mWord. Step 11 restores the
    /// scale. Step 12 clears isChange, so Update stops calling this and a new tap can start another
    /// flip.
    /// </summary>
    public void changeMeanOrWord() {
        changeTime += Time.deltaTime;
        if (changeCount == 10) {
            if(changeTime < timeLeft) {
                word.transform.localScale = Vector3.MoveTowards(word.transform.localScale, new Vector3(1f, 0f, 1f), 8f * Time.deltaTime);
            } else {
                if (wordText.text.CompareTo(currentData.mWord) == 0) {
                    wordText.text = currentData.mMean;
                } else {
                    wordText.text = currentData.mWord;
                }
                changeCount = 11;
                changeTime = 0;
            }
        }
        if (changeCount == 11) {
            if (changeTime < timeLeft) {
                word.transform.localScale = Vector3.MoveTowards(word.transform.localScale, new Vector3(1.2f, 1.2f, 1f), 4f * Time.deltaTime);
            } else {
                changeCount = 12;
                isChange = false;
                changeTime = 0;
            }
        }
    }
}
