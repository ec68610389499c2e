using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A review's text and its stars, as many coloured as it gave.
/// </summary>
public class EkReviewContentBox : MonoBehaviour
{
	public Text reviewContentText;
	public List<Image> starList;
}
