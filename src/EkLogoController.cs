/*
 * Shows the logo scene: two seconds after OnSet the screen fades in, and when the fader reports
 * the fade finished, the handler subscribed in Awake starts a loading job that moves on to
 * LaunchScene.
 */
using UnityEngine;
using System.Collections.Generic;
using ElroLin;
using DG.Tweening;

public class EkLogoController : EkSceneController
{
	[SerializeField] Camera mainCamera;
	
	public override void Awake(){
		base.Awake ();
		Fader.Instance.FadeFinish += fadeFinish;
	}

	void OnDestroy(){
		// The fader outlives this scene; a later fade must not start the loading job again.
		Fader.Instance.FadeFinish -= fadeFinish;
	}

	public override void OnSet (object data)
	{
		base.OnSet (data);
		SceneManager.Instance.Wait (2f, Callback);
	}

	void Callback ()
	{
		Fader.Instance.FadeIn (0.3f);
	}

	void fadeFinish (object sender, System.EventArgs e)
	{
		Debug.Log ("fadeFinish");
		LoadingJobData jobData = new LoadingJobData (string.Empty);
		jobData.PutExtra ("message", string.Empty);
		// Runs once the loading job finishes; the next scene name is assigned on the job before
		// LoadAssetBundle is called with null.
		jobData.finishedDelegate = (List<object> obj, LoadingJobController job) => {
			job.nextSceneName = "LaunchScene";
			job.LoadAssetBundle (null);
		};
		SceneManager.Instance.LoadingJob (jobData, null, null);
	}

	void Callback2 ()
	{
		OnClickClose ();
	}

	Color getColor (int type)
	{
		Color color = new Color (0.8f, 0.4f, 1f);
		return color;
	}
}
