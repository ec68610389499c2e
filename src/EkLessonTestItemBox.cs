/*
 * Holds references to one lesson test item's UI elements and has no logic of its own; Unity
 * serializes these public fields, so they can be assigned in the Inspector and read by other
 * scripts.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EkLessonTestItemBox : MonoBehaviour
{
    public Text titleText;

    public Image wordImage;

    public Image mp3Image;

    public Button mp3Button;

    /// <summary>
    /// The word and its meaning each have both a TextMeshPro field and a legacy Text field, and
    /// nothing here picks one.
    /// </summary>
    public TMP_Text wordTextMesh;
    public Text wordText;
    public Text ensoundText;
    public Text ussoundText;

    public TMP_Text meanTextMesh;
    public Text meanText;

    public GameObject sentencebox;
    public TMP_Text sentenceWordTextMesh;
    public TMP_Text sentenceMeanTextMesh;
    public Text sentenceText;

    public Text prevText;

    public Text rootText;

    public Text suffixText;

    public Text itemText;

    public TMP_Text promptTextMesh;

    public RectTransform contentRect;

    /// <summary>
    /// These are section containers, and this class never shows or hides them.
    /// </summary>
    public GameObject contentbox;
    public GameObject titlebox;
    public GameObject testbox1;
    public GameObject testbox2;
    public GameObject answerbox;
}
