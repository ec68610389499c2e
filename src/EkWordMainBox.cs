/*
 * Drag-and-drop card with two targets, brain and yincang, each carrying an EkWordBrain.
 * OnDragStart turns off the SpringJoint2D and marks both targets pressed. OnDrag makes the card
 * follow the touch while growing the targets toward 1.2 and shrinking the card toward 0.1.
 * OnDragEnd asks isDestory whether the card landed on either target. Only when neither accepts
 * does it re-enable the spring and let Update call moveBack every frame until the card is back at
 * full scale.
 */
using System.Collections.Generic;
using ElroLin;
using UnityEngine;

public class EkWordMainBox : MonoBehaviour
{
	public GameObject yincang;
	public GameObject brain;
	
	private float timeLeft = 1f;
	
	private bool drag = false;
	private bool release = false;
	private Vector3 deltaPosition;
	private int fingerIndex;
	
	private bool isRelease = false;
    public bool isDestroy = false;
	private Vector3 startPos;
	private Quaternion startRotation;
	
	private Rigidbody2D rb;
	private SpringJoint2D sj;
	private float time = 0f;
	private Vector3 releaseScale;
	
	/// <summary>
	/// When true, isDestory accepts a target without checking bounds, provided that target has
	/// recorded an overlapping object.
	/// </summary>
	public bool isYinCangClick;

    static LoadingJobData.FinishedDelegate dhf = null;
    
    void OnEnable()
    {
    }

    void OnDisable()
    {
        UnsubscribeEvent();
    }
    
    void OnDestroy()
    {
        UnsubscribeEvent();
    }
    
    void UnsubscribeEvent()
    {
    }
	
    void Awake()
    {
    }
    
	// Use this for initialization
	void Start ()
	{
		if (EkInitManager.LOG_LOCK)
		{
			Debug.Log("EkWordMainBox");
		}
		// Both components must be on this object. OnDragStart and isDestory use them without null
		// checks.
		sj = this.gameObject.GetComponent<SpringJoint2D>();
		rb = this.gameObject.GetComponent<Rigidbody2D>();
		
		startPos = transform.position;
		startRotation = transform.rotation;
	}
    
    public void testDialog()
    {
		LoadingJobData jobdata = new LoadingJobData("");
		jobdata.dialogType = DialogType.Yes;
		jobdata.PutExtra("message", "dddddd");
        jobdata.finishedDelegate = delegate (List<object> obj, LoadingJobController job)
        {

        };
        jobdata.nextScenePopUp = true;
		
		ElroLin.SceneManager.Instance.LoadingJob(jobdata);
    }
	
	// Update is called once per frame
	void Update ()
	{
		if (isRelease)
		{
			moveBack();
		}
	}
	
	public void OnDragStart()
	{
		if (EkInitManager.LOG_LOCK)
		{
			Debug.Log("EkWordMainBox OnDragStart");
		}
		drag = true;
		// A card grabbed while still springing back stops moving back.
		isRelease = false;
		
		sj.enabled = false;
		
		EkWordBrain ekwordbrainbrain = brain.GetComponent<EkWordBrain>();
		EkWordBrain ekwordbrainyincang = yincang.GetComponent<EkWordBrain>();
		ekwordbrainbrain.isPress = true;
		ekwordbrainyincang.isPress = true;
	}
	
	public void OnDrag()
	{
		if (EkInitManager.LOG_LOCK)
		{
			Debug.Log("EkWordMainBox OnDrag");
		}
		if (drag)
		{
			EKTouch.Gesture gesture = EKTouch.EasyTouch.current;
			if (gesture != null)
			{
				// The targets grow by one unit per second, and the card shrinks five times faster,
				// reaching 0.1 from 1 in 0.18 s.
				brain.transform.localScale = new Vector3(Mathf.MoveTowards(brain.transform.localScale.x, 1.2f, Time.deltaTime), Mathf.MoveTowards(brain.transform.localScale.y, 1.2f, Time.deltaTime), 1);
				yincang.transform.localScale = new Vector3(Mathf.MoveTowards(yincang.transform.localScale.x, 1.2f, Time.deltaTime), Mathf.MoveTowards(yincang.transform.localScale.y, 1.2f, Time.deltaTime), 1);
				transform.localScale = new Vector3(Mathf.MoveTowards(transform.localScale.x, 0.1f, 5f * Time.deltaTime), Mathf.MoveTowards(transform.localScale.y, 0.1f, 5f * Time.deltaTime), 1);
				transform.position = gesture.GetTouchToWorldPoint(gesture.position);
			}
		}
	}
	
	public void OnDragEnd()
	{
        if (EkInitManager.LOG_LOCK)
        {
            Debug.Log("EkWordMainBox OnDragEnd");
        }
		// brain is checked first, so an accepted drop on it never tests yincang. An accepted drop
		// returns with drag still true and the spring off.
		if (isDestory(brain) || isDestory(yincang))
		{
			return;
		}
		drag = false;
		
		isRelease = true;
		sj.enabled = true;
		
		// releaseScale and time are reset here, and moveBack works from the card's live scale.
		releaseScale = transform.localScale;
		time = 0;
		
		EkWordBrain ekwordbrainbrain = brain.GetComponent<EkWordBrain>();
		EkWordBrain ekwordbrainyincang = yincang.GetComponent<EkWordBrain>();
		ekwordbrainbrain.isPress = false;
		ekwordbrainyincang.isPress = false;
	}
	
	bool isDestory(GameObject enterobject)
	{
		
		// Accepts when the target has recorded an overlapping object whose position lies inside
		// the target's CapsuleCollider2D bounds, or when isYinCangClick is set. With no recorded
		// object, it always refuses.
		EkWordBrain ekwordbrain = enterobject.GetComponent<EkWordBrain>();
		GameObject otherObject = ekwordbrain.otherObject;
		GameObject ekwordzhezhao = ekwordbrain.zhezhao;
		if (otherObject != null)
		{
			if (enterobject.GetComponent<CapsuleCollider2D>().bounds.Contains(otherObject.transform.position) || isYinCangClick)
			{
				// Stopping the physics keeps the accepted card from being pulled back.
				rb.simulated = false;
				
				EkWordPopWordItem ekworditem = this.gameObject.GetComponent<EkWordPopWordItem>();
				ekworditem.yincangbtn.SetActive(false);
				ekworditem.brainbtn.SetActive(false);
				ekworditem.arrow1.SetActive(false);
				ekworditem.arrow2.SetActive(false);

				if (ekwordbrain.isTop)
				{
					ekworditem.brain.SetActive(false);
					// showNext in EkWordAnswerItemBox1 reads this flag when picking the following
					// entry.
					EkLessonManager.Instance.currentBookData.mYincang = 1;
				}
				else
				{
					ekworditem.yincang.SetActive(false);
				}

                if (isYinCangClick)
                {
                    DestroyImmediate(otherObject);
                }
				
				if (ekwordzhezhao != null)
				{
					EkWordMask ekwordmask = ekwordzhezhao.GetComponent<EkWordMask>();
					EkRightAndWrongBox ekrightandwrong = ekwordmask.rightorwrongzhezhaoObject.GetComponent<EkRightAndWrongBox>();
					// The result flag is set before the mask is shown. EkWordMask activates this
					// right-and-wrong object later in its animation.
					ekrightandwrong.isRight = true;
					ekwordzhezhao.SetActive(true);
				}
                if (!isYinCangClick)
                {
                    // Without the click, the overlapping object lives another 0.65 s after the
                    // mask appears, and with the click it was removed immediately above.
                    Destroy(otherObject, 0.65f);
                }   

				return true;
			}
			
		}
		return false;
	}
	
	void moveBack()
	{
		float distance = Vector2.Distance(startPos, transform.position);
		Vector3 scale = transform.localScale;
		// The stop test is the card's scale alone: reaching 1 snaps scale and rotation and clears
		// all motion.
		if (scale.x >= 1f)
		{
            Debug.Log(distance);
			transform.localScale = new Vector3(1f, 1f, 1f);
			transform.localRotation = Quaternion.identity;
			rb.velocity = Vector2.zero;
			rb.angularVelocity = 0;
			isRelease = false;
			return;
		}
		
		// The card regrows only within 100 units of its start, so while farther away only the
		// targets and rotation ease back as the spring pulls it in.
		if (distance <= 100)
		{
			transform.localScale = new Vector3(Mathf.MoveTowards(transform.localScale.x, 1f, 5f * Time.deltaTime), Mathf.MoveTowards(transform.localScale.y, 1f, 5f * Time.deltaTime), 1);
		}
		
		
		brain.transform.localScale = new Vector3(Mathf.MoveTowards(brain.transform.localScale.x, 1f, Time.deltaTime), Mathf.MoveTowards(brain.transform.localScale.y, 1f, Time.deltaTime), 1);
		yincang.transform.localScale = new Vector3(Mathf.MoveTowards(yincang.transform.localScale.x, 1f, Time.deltaTime), Mathf.MoveTowards(yincang.transform.localScale.y, 1f, Time.deltaTime), 1);
		// With frames longer than 5 ms, 200 * deltaTime exceeds 1. Quaternion.Lerp clamps t, so
		// the rotation effectively snaps to startRotation.
		transform.rotation = Quaternion.Lerp(transform.rotation, startRotation, 200 * Time.deltaTime);
	}
}
