using UnityEngine;

/// <summary>
/// The test's bottom bar: the answered, right and wrong counts and the time left, each a box whose
/// "Text" child shows it.
/// </summary>
public class EkLessonTestBottomBox : MonoBehaviour
{
	public GameObject dobox;
	public GameObject rightbox;
	public GameObject wrongbox;
	public GameObject timebox;
}
