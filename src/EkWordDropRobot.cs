/*
 * Plays a frame-counted drop animation and then removes itself. Every num frames, imagecount
 * advances: below 10 it shows the matching dropList image, and from 10 on it shows images on a
 * spawned dropwater copy while its own Image fades out. Start clones the dropwater prefab beside
 * this object and points the field at the clone, so later steps move and destroy that copy. The
 * sound plays on image 7, the water slides toward its parent's origin from image 8, and at image
 * 26 both objects are destroyed and FinishDone is invoked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EkWordDropRobot : MonoBehaviour
{
	public List<GameObject> dropList;
	public GameObject dropwater;
	private float time = 0f;
    /// <summary>
    /// Frames per image, set in Start and lowered to 2 once imagecount reaches 16.
    /// </summary>
    private int num = 3;
    private float scale = 1f;
	
	private int count = 0;
	private int imagecount = 0;
	private Image popImage;
    private Vector3 centerPos;
	
	private bool isEnd;
	
    public delegate void FinishDelegate();

	private FinishDelegate mFinishDone;
	
	public FinishDelegate FinishDone
	{
		get { return mFinishDone; }
		set { mFinishDone = value;}
	}
	
	// Use this for initialization
	void Awake ()
	{
	}
	
	void Start ()
	{		
		GameObject dropobject = Instantiate(dropwater);
		dropobject.transform.SetParent(gameObject.transform.parent.transform, false);
		dropwater = dropobject;
		
		popImage = this.gameObject.GetComponent<Image>();
        // Scaled by screen height against 1920 and floored at 3: 1080 pixels gives (int)1.6875 =
        // 1, which is raised to 3, while 3840 gives 6.
        num = (int)((Screen.height / 1920f) * 3);
        num = num < 3 ? 3 : num;

        scale = 1f;
		gameObject.transform.localScale = new Vector3(scale, scale, scale);
		dropwater.transform.localScale = new Vector3(scale, scale, scale);

        RectTransform rectTransform = this.gameObject.GetComponent<RectTransform>();
        rectTransform.anchoredPosition = new Vector3(0, rectTransform.anchoredPosition.y * scale, 0);

        RectTransform rectTransform1 = dropwater.GetComponent<RectTransform>();
        rectTransform1.anchoredPosition = new Vector3(0, rectTransform1.anchoredPosition.y * scale, 0);

        dropwater.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (isEnd)
		{
			return;
		}
		time += Time.deltaTime;
		
		// count counts the frames spent on the current image and resets to 0 when the image
		// advances.
		count++;
		
		if (imagecount >= 8)
		{
			dropwater.SetActive(true);
			// Moves at 800 units per second toward the parent's origin.
			dropwater.transform.localPosition = Vector3.MoveTowards(dropwater.transform.localPosition, Vector3.zero, 800 * Time.deltaTime);
		}
		
		// count is 1 only on the first frame of image 7, so the sound starts once.
		if (imagecount == 7 && count == 1)
		{
			AudioSource audioSource = this.gameObject.GetComponent<AudioSource>(); 
            audioSource.PlayOneShot(audioSource.clip);
		}
		
		if (count % num == 0)
		{
			count = 0;
			imagecount++;
			
			if(imagecount >= 16)
			{
				num = 2;
			}
			
			// Unity defers Destroy to the end of the frame, so the rest of this block still runs
			// once, and isEnd stops all later frames.
			if(imagecount >= 26)
			{
				Destroy(dropwater);
				Destroy(this.gameObject);
				isEnd = true;
				if (FinishDone != null)
				{
					FinishDone();
				}
			}
			
			if (imagecount >= 10)
			{
				changeImage(imagecount, false);
				// The fade lasts 5 * num frame lengths: with num 2 at 60 fps, about 0.17 s.
				popImage.CrossFadeAlpha(0, 5 * num * Time.deltaTime, false);
			}
			else
			{
				changeImage(imagecount, true);
				
				RectTransform rectTransform = this.gameObject.GetComponent<RectTransform>();
                // Anchors the image to the parent's top centre and places it half its scaled
                // height below that point.
                rectTransform.anchoredPosition = new Vector3(0, - rectTransform.sizeDelta.y * scale / 2, 0);
				rectTransform.anchorMin = new Vector2(0.5f, 1f);
			    rectTransform.anchorMax = new Vector2(0.5f, 1f);
			}
		}
	}
	
	void changeImage(int index, bool isdrop)
	{
        if (isdrop)
        {
            for (int i = 0; i < dropList.Count; i++)
            {
                GameObject imagebox = dropList[i];
                imagebox.SetActive(false);
                if (index == i)
                {
                    imagebox.SetActive(true);
                }
            }
        }
        else
        {
            EkWordDropWater dropwaters = dropwater.GetComponent<EkWordDropWater>();
            for (int i = 0; i < dropwaters.dropWaterList.Count; i++)
            {
                GameObject imagebox = dropwaters.dropWaterList[i];
                imagebox.SetActive(false);
                // dropWaterList element i belongs to image i + 10, so element 0 appears at image
                // 10.
                if (index == i + 10)
                {
                    imagebox.SetActive(true);
                }
            }
        }
	}
}
