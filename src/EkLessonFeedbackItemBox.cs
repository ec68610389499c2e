using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The parts of the report form: its kinds of fault to pick from, the text and the submit button.
/// </summary>
public class EkLessonFeedbackItemBox : MonoBehaviour
{
	public List<GameObject> typeList;
	public InputField contentInputField;
	public Button submitButton;
}
