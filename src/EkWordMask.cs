/*
 * Runs a mask effect timed from activation. It starts at scale 7 with alpha 0.4, grows, turns more
 * transparent, then hides itself, the arrows, both targets and their buttons, and shows
 * rightorwrongzhezhaoObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class EkWordMask : MonoBehaviour
{
	public GameObject arrow1;
	public GameObject yincang;
	public GameObject yincangbtn;
	public GameObject arrow2;
	public GameObject brain;
	public GameObject brainbtn;
	public GameObject rightorwrongzhezhaoObject;
	
	private float time = 0f;
    private float timeLeft = 1.5f;
	private CanvasRenderer canvasRender;
	private float scale = 7f;
	
	// Use this for initialization
	void Start ()
	{
		transform.localScale = new Vector3(scale, scale, scale);
		canvasRender = this.gameObject.GetComponent<CanvasRenderer>();
		canvasRender.SetAlpha(0.4f);
	}
	
	// Update is called once per frame
	void Update ()
	{
		time += Time.deltaTime;
		// With timeLeft at 1.5, the stages end at 0.3, 0.6 and 1.05 s. Growing at 20 units per
		// second from 7, the scale reaches 13 by 0.3 s, short of the target of 14.
		if (time < timeLeft * 0.2f)
		{
			transform.localScale = new Vector3(Mathf.MoveTowards(transform.localScale.x, scale * 2, 20f * Time.deltaTime), Mathf.MoveTowards(transform.localScale.y, scale * 2, 20f * Time.deltaTime), 1);
		}
		else if(time < timeLeft * 0.4f)
		{
			canvasRender.SetAlpha(0.2f);
			// The second stage grows toward 21 at 50 units per second.
			transform.localScale = new Vector3(Mathf.MoveTowards(transform.localScale.x, scale * 3f, 50f * Time.deltaTime), Mathf.MoveTowards(transform.localScale.y, scale * 3, 50f * Time.deltaTime), 1);
		}
		else if(time < timeLeft * 0.7f)
		{
			// This runs every frame until 1.05 s. After that, no branch runs and the final state
			// stays.
			canvasRender.SetAlpha(0);
			arrow1.SetActive(false);
			yincang.SetActive(false);
			yincangbtn.SetActive(false);
			arrow2.SetActive(false);
			brain.SetActive(false);
			brainbtn.SetActive(false);
			rightorwrongzhezhaoObject.SetActive(true);
		}
	}
}
