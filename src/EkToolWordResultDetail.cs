using UnityEngine;

/// <summary>
/// The result page of a dictionary word: the scrolled content the cards are stacked in (contentbox,
/// sized by contentRect) and the cards copied into it: the picture, the word, a text card (variants,
/// memory hint, sentence), the roots and the review card.
/// </summary>
public class EkToolWordResultDetail : MonoBehaviour
{
	public GameObject contentbox;
	public RectTransform contentRect;
	public GameObject cardphotobox;
	public GameObject cardwordbox;
	public GameObject carditembox;
	public GameObject cardrootbox;
	public GameObject cardreviewbox;
}
