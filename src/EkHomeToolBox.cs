using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ElroLin;

public class EkHomeToolBox : MonoBehaviour {
	
	[SerializeField]
	GameObject toolBox; 
	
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

	IEnumerator MoveIn(GameObject box, float time) {
		yield return new WaitForSeconds(time);
		GEAnim anim = box.GetComponent<GEAnim>();
		anim.Reset();
		anim.MoveIn(eGUIMove.SelfAndChildren);
	}

	IEnumerator MoveOut(GameObject box) {
		yield return null;
		GEAnim anim = box.GetComponent<GEAnim>();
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
