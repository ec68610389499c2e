using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A review's head: the reviewer's face and name and the review's date.
/// </summary>
public class EkReviewInfoBox : MonoBehaviour
{
	public Image userIcon;
	public Text usernameText;
	public Text reviewDateText;
}
