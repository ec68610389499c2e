/*
 * Holds Inspector-set references for one question's detail view in a lesson test: a head area with
 * word, audio and photo parts, an answer entry area with submit controls, and inner boxes for the
 * analysis, statistics and review parts. It declares no methods, only these fields.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;
using ElroLin;

public class EkLessonTestItemDetailItemBox : MonoBehaviour {
    //HEAD BOX
    public GameObject		word;
	public GameObject		mp3;
    public GameObject		photo;    
    public Text				titleText;
	public Text				photoText;
	public Image			wordImage;
	public Text				mp3Text;
	public Button			mp3Button;
	public TMP_Text			wordTextMesh;
	public Text				wordText;

	/// <summary>
	/// Answer entry area: the input field, its three background objects, the answer text and the
	/// submit object, box and button.
	/// </summary>
	public InputField		contentInputField;
	public GameObject		answerBox;
	public GameObject		box2InputFieldbg1;
	public GameObject		box2InputFieldbg2;
	public GameObject		box2InputFieldbg3;
	public Text				answerText;
	public GameObject		submit;
	public GameObject		submitbox;
	public Button			submitButton;

	//INNER BOX
	//INNER 1 BOX
	public GameObject		innerbox;
	public GameObject		analysisContentbox;
	public GameObject		box1;
	public Text				leftText;
	public Text				rightText;
	
	//INNER 2 BOX
	public GameObject		box2;
	public GameObject		topbox;
	public GameObject		bottombox;
	public Text				topText;
	public Text				bottomText;

	/// <summary>
	/// Statistics and analysis parts of the inner box, each kept as its own GameObject so it can be
	/// shown or hidden apart from the others.
	/// </summary>
	public GameObject statisticbox;
	public Text statisticTopText;
	public Text statisticBottomText;
	public GameObject analysisbox;
	public GameObject analysistitlebox;
	public GameObject analysisphotobox;
	public GameObject analysiswordbox;
	public GameObject analysisrootbox;
	public GameObject analysisitembox1;
	public GameObject analysisitembox2;
	public GameObject analysisreviewbox;

	public Text analysisTitleText;

}
