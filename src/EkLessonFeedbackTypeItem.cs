using UnityEngine;

/// <summary>
/// One kind of fault on the report form (typeIndex from 1), shown picked or not.
/// </summary>
public class EkLessonFeedbackTypeItem : MonoBehaviour
{
	public int typeIndex;
	public GameObject select;
	public GameObject unselect;
}
