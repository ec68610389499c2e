/*
 * Shows the current word card and then moves the lesson on to its next entry. Awake writes the
 * word into the card and fills mainImage from a cached sprite, from the lesson asset bundle or
 * from a fallback loader. With no photo name, it hides the image and shows the meaning instead.
 * Update runs a frame-timed state machine on count: the image box grows in, pulses once, the word
 * flips to its meaning and back, and then showNext picks the next BookData from the manager's new
 * and old lists. showNext either shows that entry and deactivates this card, or, once study time
 * is over, records the study date and opens the feedback scene with a callback that resumes the
 * lesson.
 */
using System.Collections.Generic;
using ElroLin;
using UnityEngine;
using UnityEngine.UI;

public class EkWordAnswerItemBox1 : MonoBehaviour
{
	public GameObject imagebox;
	public GameObject word;
	public GameObject sentence1;
	public GameObject sentence2;
	public GameObject image;
	public GameObject mean;
	
	public Image mainImage;
	private Text wordText;
	public Text meanText;

	/// <summary>
	/// Animation stage: 0 grow-in, 1 shrink pulse, 2 grow-back pulse, 3 word shrinks, 4 word grows,
	/// 5 call showNext, 6 idle. Stage 6 has no branch, so showNext runs once per card.
	/// </summary>
	private int count = 0;
	private float timeLeft = 1f;
	/// <summary>
	/// Half-length of the pulse. time2 measures progress within a half, and time3 counts up in
	/// stage 1 and down in stage 2 to detect the turn.
	/// </summary>
	private float timeLeft2 = 0.5f;
	private float time = 0f;
	private float time2 = 0f;
	private float time3 = 0f;
	private GameObject firstObject;
	private GameObject secondObject;
	private float currentScale = 1;
	private Vector3 originPos;
	private ElroLin.BookData bookdata;
	
	void Awake()
	{
		processData();
	}
	
	void Start ()
	{
		// Starting at zero scale is what lets stage 0 grow the image box in.
		imagebox.transform.localScale = Vector3.zero;
		
		firstObject = imagebox;
		secondObject = word;
		firstObject.SetActive(true);
		secondObject.SetActive(true);
		
		originPos = transform.position;
		transform.position = Vector3.zero;
	}
	
	void processData()
	{
		// Requires the first child of word to carry a Text. Awake runs before Start, so the word
		// is in place before the animation begins.
		GameObject textobject = word.transform.GetChild(0).gameObject;
		wordText = textobject.GetComponent<Text>();
		
		bookdata = EkLessonManager.Instance.currentBookData;
		wordText.text = bookdata.mWord;
		
        // mSprite is the shared cache: the bundle callback stores the loaded sprite there, so
        // later cards for the same entry skip loading.
        if (bookdata.mSprite == null)
        {
            EvroRo.ek_book_word currentbook = bookdata.mCurrentData as EvroRo.ek_book_word;
            EvroRo.ek_system_lesson lessondata = EkLessonManager.Instance.bookItemData.mLesson as EvroRo.ek_system_lesson;
            
            if (!string.IsNullOrEmpty(bookdata.mPhotoName))
            {
                CydeLin.AssetBundleData abd = new CydeLin.AssetBundleData(lessondata.Assetbundle);
                abd.objName = bookdata.mPhotoName;
                abd.type = typeof(Sprite);
                // The sprite arrives asynchronously and may land after the animation has already
                // started.
                CydeLin.AssetBundleManager.Instance.LoadAssetBundle(abd, (obj) =>
                {
                    if (obj != null)
                    {
                        bookdata.mSprite = obj;
                        mainImage.sprite = obj as Sprite;
                    }
                    else
                    {
                        EkInitManager.Instance.processEnglishWordPicture(bookdata.mPhotoName, mainImage.gameObject);
                    }
                });
            }
            else
            {
                //为空，隐藏组件
                image.SetActive(false);
                mean.SetActive(true);
                meanText.text = bookdata.mMean;
            }
        }
        else
        {
            mainImage.sprite = bookdata.mSprite as Sprite;
        }
	}
	
	void Update ()
	{
		time += Time.deltaTime;
		
		if (count == 0)
		{
			if (time < timeLeft)
			{
				// MoveTowards at 2 units per second takes the box from scale 0 to 1 in 0.5 s, and
				// it then holds at 1 for the rest of the one-second stage.
				firstObject.transform.localScale = Vector3.MoveTowards(firstObject.transform.localScale, new Vector3(1f, 1f, 1f), 2f * Time.deltaTime);
			}
			else
			{
				// The scale reached here becomes the base of the pulse.
				currentScale = firstObject.transform.localScale.x;
				count = 1;
				time = 0;
			}
		}
		
		if (count >= 1 && count <= 2)
		{
			if (count == 1)
			{
				time3 += Time.deltaTime;
			}
			else
			{
				time3 -= Time.deltaTime;
			}
			
			time2 += Time.deltaTime;
			// Fraction of the current half-pulse elapsed: time2 = 0.25 gives 0.5, so a base of 1
			// shrinks to 1 - 0.3 * 0.5 = 0.85.
			float scale = Mathf.Abs(time2 / timeLeft2);
			if (time3 <= timeLeft2)
			{
				// Once stage 2 brings time3 back to 0.5 or below, this branch resets the timers
				// each frame and freezes the box at its current scale, ending the pulse.
				if (count == 2)
				{
					time2 = 0;
					time3 = 0;
					scale = 0;
					currentScale = firstObject.transform.localScale.x;
				}
				firstObject.transform.localScale = new Vector3(currentScale - 0.3f * scale, currentScale - 0.3f * scale, currentScale - 0.3f * scale);
			}
			else
			{
				// At the turn (time3 past 0.5), time3 jumps to 1.0 so that stage 2 counts it back
				// down over another 0.5 s while the box grows from about 0.7 back toward 1.
				if (count == 1)
				{
					time2 = 0;
					time3 = timeLeft2 * 2;
					currentScale = firstObject.transform.localScale.x;
                    scale = 0;
				}
				count = 2;
				firstObject.transform.localScale = new Vector3(currentScale + 0.3f * scale, currentScale + 0.3f * scale, currentScale + 0.3f * scale);
			}
			
			// In parallel with the pulse, the word shrinks to zero at 5 units per second (0.2 s
			// from full size), its text swaps to the meaning after 0.5 s, and it regrows before
			// time reaches 1 s.
			if (time < timeLeft)
			{
				if (time < timeLeft * 0.5f)
				{
					secondObject.transform.localScale = Vector3.MoveTowards(secondObject.transform.localScale, new Vector3(0f, 0f, 0f), 5f * Time.deltaTime);
				}
				else
				{
					wordText.text = bookdata.mMean;
					secondObject.transform.localScale = Vector3.MoveTowards(secondObject.transform.localScale, new Vector3(1f, 1f, 1f), 5f * Time.deltaTime);
				}
			}
			else
			{
				count = 3;
				time = 0;
			}
		}
		
		if (count == 3)
		{
			if (time < timeLeft * 0.5f)
			{
				secondObject.transform.localScale = Vector3.MoveTowards(secondObject.transform.localScale, new Vector3(0f, 0f, 0f), 5f * Time.deltaTime);
			}
			else
			{
				// The original word is restored only while the text is hidden at zero scale, so
				// the swap is not seen.
				wordText.text = bookdata.mWord;
				count = 4;
				time = 0;
			}
		}
		
		if (count == 4)
		{
			if (time < timeLeft*0.5f)
			{
				secondObject.transform.localScale = Vector3.MoveTowards(secondObject.transform.localScale, new Vector3(1f, 1f, 1f), 5f * Time.deltaTime);
			}
			else
			{
				count = 5;
				time = 0;
			}
		}
		
		if (count == 5)
		{
            count = 6;
			showNext();
		}
	}
	
	/// <summary>
	/// Chooses the next entry by replacing EkLessonManager.Instance.currentBookData. The local
	/// bookdata keeps the card that was just shown.
	/// </summary>
	void showNext()
	{
		Debug.Log("showNext start");
		ElroLin.BookData bookdata = EkLessonManager.Instance.currentBookData;
		// Entries with mNewOrOld 1 alternate their preference: the first pass favours the new
		// list, or leaves the entry current when it has mSelectData and mYincang is not 1; later
		// passes favour the old list.
		if (bookdata.mNewOrOld == 1)
		{
			//如果等于1
			if (bookdata.mNextNew == 1)
			{
				
				Debug.Log("showNext244: " + EkLessonManager.Instance.bookDataNewList.Count + "old:" + EkLessonManager.Instance.bookDataOldList.Count);
				if (EkLessonManager.Instance.bookDataOldList.Count > 0)
				{
					EkLessonManager.Instance.currentBookData = EkLessonManager.Instance.bookDataOldList[0];
				}
				else if (EkLessonManager.Instance.bookDataNewList.Count > 0)
				{
					EkLessonManager.Instance.currentBookData = EkLessonManager.Instance.bookDataNewList[0];
				}
			}
			else
			{
				// mYincang is set to 1 by EkWordMainBox when the card is dropped on the top
				// target.
				if (bookdata.mSelectData == null || bookdata.mYincang == 1)
				{
					Debug.Log("showNext233: " + EkLessonManager.Instance.bookDataNewList.Count + "old:" + EkLessonManager.Instance.bookDataOldList.Count);
					if (EkLessonManager.Instance.bookDataNewList.Count > 0)
					{
						EkLessonManager.Instance.currentBookData = EkLessonManager.Instance.bookDataNewList[0];
					}
					else if (EkLessonManager.Instance.bookDataOldList.Count > 0)
					{
						EkLessonManager.Instance.currentBookData = EkLessonManager.Instance.bookDataOldList[0];
					}
				}
			}
			// Setting this on the card just shown makes its next visit take the old-list-first
			// branch.
			bookdata.mNextNew = 1;
		}
		else
		{
			// Other entries take a new word only after newcount reaches randomcount; otherwise the
			// head of the old list is taken.
			if (EkLessonManager.Instance.newcount >= EkLessonManager.Instance.randomcount)
			{
				Debug.Log("showNext255: " + EkLessonManager.Instance.bookDataNewList.Count + "old:" + EkLessonManager.Instance.bookDataOldList.Count);
				if (EkLessonManager.Instance.bookDataNewList.Count > 0)
				{
					if (EkLessonManager.Instance.randomcount == 2)
					{
						EkLessonManager.Instance.randomcount = 3;
					}
					else
					{
						// Unity's integer Random.Range excludes the maximum, so this yields 2 or
						// 3. After a 2, the next threshold is always 3.
						EkLessonManager.Instance.randomcount = Random.Range(2, 4);
					}
					EkLessonManager.Instance.currentBookData = EkLessonManager.Instance.bookDataNewList[0];
				}
				else if (EkLessonManager.Instance.bookDataOldList.Count > 0)
				{
					EkLessonManager.Instance.currentBookData = EkLessonManager.Instance.bookDataOldList[0];
				}
			}
			else
			{
				Debug.Log("showNext266: " + EkLessonManager.Instance.bookDataNewList.Count + "old:" + EkLessonManager.Instance.bookDataOldList.Count);
				EkLessonManager.Instance.currentBookData = EkLessonManager.Instance.bookDataOldList[0];
			}
		}
		if (EkLessonManager.Instance.isStudyTimeOver)
		{
			ElroLin.ItemData itemdata = EkLessonManager.Instance.bookItemData;
			EvroRo.ek_user_lesson_skill userlessonskill = itemdata.mUserLessonSkill as EvroRo.ek_user_lesson_skill;
			// The date is stored as the tick count of the local time, written as a string.
			userlessonskill.Studydaydate = System.DateTime.Now.Ticks.ToString();
			EkInitManager.Instance.updateData_ek_user_lesson_skill(userlessonskill);
			
			List<object> delegateList = new List<object>();
			// Runs from the feedback scene. If isStudyTimeOver has been cleared by then, it
			// restarts the clock with Studydaytime, arms the clock to set the flag again when it
			// finishes, and shows the chosen entry. Otherwise it hides the title box's back button
			// and triggers the scene controller's OnTap.
			EkFeedbackSceneController.FinishDelegate dhf = () =>
			{
				if (!EkLessonManager.Instance.isStudyTimeOver)
				{
					EkEnglishWordDataSourceMgr.Get.timeclock.GiveInifiniteSeconds2(userlessonskill.Studydaytime);
					EkEnglishWordDataSourceMgr.Get.timeclock.FinishDone = () =>
					{
						EkLessonManager.Instance.isStudyTimeOver = true;
					};
					
					EkEnglishWordDataSourceMgr.Get.showModel(EkLessonManager.Instance.currentBookData);
                    this.gameObject.SetActive(false);
				}
                else
                {
					EkWordTitleBox titlebox = EkEnglishWordDataSourceMgr.Get.titlebox.GetComponent<EkWordTitleBox>();
                    titlebox.back.SetActive(false);
					EkWordSceneController ekwordscencontroller = EkEnglishWordDataSourceMgr.Get.gameObject.GetComponent<EkWordSceneController>();
					ekwordscencontroller.OnTap();
				}				
			};
			delegateList.Add(dhf);
			
			LoadingJobData jobdata = new LoadingJobData("");
			jobdata.PutExtra("message", "");
			// The extras are attached to the job once loading finishes, and then the feedback
			// scene's bundle is loaded as a pop-up.
			jobdata.finishedDelegate = delegate (List<object> obj, LoadingJobController job)
			{
				job.PutExtra("type", "time");
				job.PutExtra("lessondata", EkLessonManager.Instance.bookItemData);
				job.PutExtra("timedelegate", delegateList);
				job.PutExtra("postype", "2");
				job.nextSceneName = "FeedbackScene";
				job.LoadAssetBundle();
			};
			jobdata.nextScenePopUp = true;
			
			ElroLin.SceneManager.Instance.LoadingJob(jobdata);
		}
		else
		{
            EkEnglishWordDataSourceMgr.Get.showModel(EkLessonManager.Instance.currentBookData);
            this.gameObject.SetActive(false);
		}
        Debug.Log("showNext end");
	}
}
