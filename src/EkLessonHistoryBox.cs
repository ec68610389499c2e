using System.Collections;
using UnityEngine;

/// <summary>
/// The box of a test's past attempts, slid in over the test menu.
/// </summary>
public class EkLessonHistoryBox : MonoBehaviour
{
	[SerializeField] private GameObject historyBox;

	public void showLessonHistoryBox()
	{
		StartCoroutine(MoveIn(historyBox));
	}

	private IEnumerator MoveIn(GameObject box)
	{
		yield return null;
		GEAnim anim = box.GetComponent<GEAnim>();
		anim.Reset();
		anim.MoveIn(eGUIMove.SelfAndChildren);
	}
}
