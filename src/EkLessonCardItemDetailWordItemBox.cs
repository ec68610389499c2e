using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One card of a word's details: the picture card (wordImage); the word card (the word, its British
/// and American sounds with their play buttons in one row, middle1, or in two, middle2, and its
/// meaning in wordbottom); a text card (titleText over itemText in content); the roots card (the
/// root, prefix and suffix rows, each a left and a right text); the review card's buttons.
/// </summary>
public class EkLessonCardItemDetailWordItemBox : MonoBehaviour
{
	public Image wordImage;

	public TMP_Text wordTextMesh;
	public GameObject middle1;
	public GameObject ensound;
	public Text ensoundText;
	public Button enmp3Button;
	public GameObject ussound;
	public Text ussoundText;
	public Button usmp3Button;
	public GameObject middle2;
	public GameObject ensound2;
	public Text ensoundText2;
	public Button enmp3Button2;
	public GameObject ussound2;
	public Text ussoundText2;
	public Button usmp3Button2;
	public GameObject wordbottom;
	public Text meanText;

	public Text titleText;
	public GameObject content;
	public Text itemText;

	public GameObject rootGameobject;
	public GameObject rootcontent;
	public Text rootLeftText;
	public Text rootRightText;
	public GameObject prevGameobject;
	public GameObject prevcontent;
	public Text prevLeftText;
	public Text prevRightText;
	public GameObject suffixGameobject;
	public GameObject suffixcontent;
	public Text suffixLeftText;
	public Text suffixRightText;

	public Button writeButton;
	public Button feedbackButton;
	public Button askButton;
	public Button shareButton;
}
