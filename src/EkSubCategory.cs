using System.Collections;
using UnityEngine;

/// <summary>
/// The sub-category box, slid in over the page.
/// </summary>
public class EkSubCategory : MonoBehaviour
{
	[SerializeField] private GameObject subCateBox;

	public void showSubCateBox()
	{
		StartCoroutine(MoveIn(subCateBox));
	}

	private IEnumerator MoveIn(GameObject box)
	{
		yield return null;
		GEAnim anim = box.GetComponent<GEAnim>();
		anim.Reset();
		anim.MoveIn(eGUIMove.SelfAndChildren);
	}
}
