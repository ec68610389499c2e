/*
 * Spawns the drop animation as a child at start and activates wordbox through its FinishDone
 * callback when the animation ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class EkWordNewWordBox : MonoBehaviour
{
	public GameObject droprobot;
	public GameObject wordbox;
	
	void Start ()
	{
		//将水滴加入到UI框
		showDrop();
	}
	
	void Update () 
	{
		
	}
	
	public void showDrop()
	{
		GameObject dropobject = Instantiate(droprobot);
		dropobject.transform.SetParent(gameObject.transform, false);
		EkWordDropRobot ekworddrop = dropobject.GetComponent<EkWordDropRobot>();
		ekworddrop.FinishDone = () =>
		{
			wordbox.SetActive(true);
		};
	}
}
