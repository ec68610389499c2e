/*
 * Shows and hides a toolbox panel with GEAnim move animations and opens a tool's menu scene. A
 * caller sets FinishDone before hiding, and MoveOut invokes it when the move-out animation ends.
 * showToolMenu gathers the tool's rows and hands them to a ToolScene loading job.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ElroLin;

public class EkHomeToolBox : MonoBehaviour {
	
	[SerializeField]
	GameObject toolBox; 
	
	 /// <summary>
	 /// Callback run after the move-out ends; it may be null, in which case nothing is called.
	 /// </summary>
	 FinishDelegate mFinishDone;
	 
	 
	 public FinishDelegate FinishDone {
		get {
			return mFinishDone;
		}
		set {
			mFinishDone = value;
		}
	}
	
	// Use this for initialization
	void Start () {
		Debug.Log("EkSetAboutBox Start");
		toolBox.SetActive(true);
	}
	
	public void showCityBox() {
		Debug.Log("showRootCategoryBox");
		StartCoroutine(MoveIn(toolBox, 0.0f));
	}

	public void hiddenCityBox() {
		StartCoroutine(MoveOut(toolBox));
	}

	/// <summary>
	/// A tool's button: opens its menu (ToolScene, "toolmenu") over the home screen with the tool, its
	/// lessons (the system lessons whose Lessontype is its Toolid), the stored and the system resource
	/// versions, and its icon from the system bundle.
	/// </summary>
	public void showToolMenu(int toolid) {
		// Indexing [0] requires a row for toolid; if none is found, this line throws.
		EvroRo.ek_system_tool tool = EkInitManager.Instance.SystemQuery.SELECT<EvroRo.ek_system_tool>("toolid", toolid)[0];
		ItemData data = new ItemData();
		data.mData = tool;
		// The ?? fallbacks turn a null query result into an empty list, so the menu always gets
		// non-null lists.
		data.mLesson = new List<EvroRo.ek_system_lesson>(EkInitManager.Instance.SystemQuery.SELECT<EvroRo.ek_system_lesson>("lessontype", toolid) ?? new EvroRo.ek_system_lesson[0]);
		data.mUserResourceVersion = new List<EvroRo.ek_user_resource_version>(EkInitManager.Instance.UserQuery.SELECT<EvroRo.ek_user_resource_version>(string.Empty) ?? new EvroRo.ek_user_resource_version[0]);
		data.mSystemResourceVersion = new List<EvroRo.ek_system_resource_version>(EkInitManager.Instance.SystemQuery.SELECT<EvroRo.ek_system_resource_version>(string.Empty) ?? new EvroRo.ek_system_resource_version[0]);
		LoadingJobData job = new LoadingJobData("ToolScene");
		job.PutExtra("message", string.Empty);
		job.PutExtra("tooltype", "toolmenu");
		job.PutExtra("tooldata", data);
		// The sprite asset name is the image file name with ".png" removed, for example "pen.png"
		// gives "pen".
		job.assetBundles.Add(new CydeLin.AssetBundleData("qicaishisystem", tool.Image.Replace(".png", string.Empty), typeof(Sprite)));
		job.nextScenePopUp = true;
		SceneManager.Instance.LoadingJob(job);
	}

	IEnumerator MoveIn(GameObject box, float time) {
		yield return new WaitForSeconds(time);
		GEAnim anim = box.GetComponent<GEAnim>();
		// Reset puts the panel back in its start state so each move-in replays from the beginning.
		anim.Reset();
		anim.MoveIn(eGUIMove.SelfAndChildren);
	}

	IEnumerator MoveOut(GameObject box) {
		yield return null;
		GEAnim anim = box.GetComponent<GEAnim>();
		// AnimDone is replaced on every hide, so only the current FinishDone fires.
		anim.AnimDone = () =>
		{
			if(FinishDone!=null){
				FinishDone();
			}
		};
		anim.MoveOut(eGUIMove.SelfAndChildren);
	}
	
	public delegate void FinishDelegate();
}
