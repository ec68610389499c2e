/*
 * Plays the English sound of the current book entry as soon as this box wakes. A clip already
 * cached on the book data is reused. Otherwise the clip named by mMP3Name is loaded from the
 * lesson's asset bundle, cached and played, and the web player is the fallback when the bundle
 * yields nothing. While active, the box hides rightorwrongObject again every frame, and
 * OnValueChanged only logs and sets isPress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EkWordAnswerBox : MonoBehaviour
{	
	public GameObject rightorwrongObject;
	public GameObject contain;
	public Slider loadSlider;
	private int count = -1;
	private float timeLeft = 1f;
	private float time = 0f;
	private List<GameObject> objectList;
	private List<Vector3> positionList;
	private GameObject wordbox;
	
	private GameObject firstObject;
	private GameObject secondObject;

	private float ScreenSmoothLoad = 1f;
	private ScrollRect scrollRect;
	private bool isPress;
	private float lerpValue;
	
	void Awake()
	{
		ElroLin.ItemData data = EkLessonManager.Instance.bookItemData;
		EvroRo.ek_system_lesson lessondata = data.mLesson as EvroRo.ek_system_lesson;
		ElroLin.BookData bookdata = EkLessonManager.Instance.currentBookData;
		
        // mENSound doubles as the cache, so once a load callback stores the clip, later boxes for
        // the same entry play it directly. When mENSound is null and mMP3Name is empty, nothing
        // plays.
        if (bookdata.mENSound == null)
        {
            if (!string.IsNullOrEmpty(bookdata.mMP3Name))
            {
                CydeLin.AssetBundleData abd = new CydeLin.AssetBundleData(lessondata.Assetbundle);
                abd.objName = bookdata.mMP3Name;
                abd.type = typeof(AudioClip);
                // The callback can run after Awake has returned, so playback starts whenever the
                // load completes.
                CydeLin.AssetBundleManager.Instance.LoadAssetBundle(abd, (obj) =>
                {
                    if (obj != null)
                    {
                        bookdata.mENSound = obj;
                        EkLessonManager.Instance.playMP3(bookdata.mENSound);
                    }
                    else
                    {
                        // The clip name is passed to the web player together with the fixed second
                        // argument.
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
	
    void OnEnable()
    {
    }

    void OnDisable()
    {
    }
    
	void Start ()
	{
	}
	IEnumerator Show()
	{
		GUIAnimSystem.Instance.MoveIn(transform, true);
		yield return new WaitForSeconds(1f);
	}
	
	void Update()
	{
		// Anything that activates rightorwrongObject while this box runs sees it turned off again
		// on the next frame.
		if (rightorwrongObject.activeSelf)
		{
			rightorwrongObject.SetActive(false);
		}
	}
	
	public void OnValueChanged()
	{
		Debug.Log("answer box OnValueChanged ");
		isPress = true;
	}
}
