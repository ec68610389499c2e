using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The parts of a test menu's boxes: the exam's head (title, credits, score, time, difficulty stars),
/// the last practice's results, and the start boxes (start or resume and restart, the wait clock, the
/// retake's price).
/// </summary>
public class EkLessonCategoryTestInnerBox : MonoBehaviour
{
	public Text topbox1TitleText;
	public Text topbox1XuefenText;
	public Text topbox1ScoreText;
	public Text topbox1TimeText;
	public Image[] topbox1StarArray;

	public Text topbox2ScoreText;
	public Text topbox2RateText;
	public Text topbox2CostTimeText;
	public Text topbox2WrongText;
	public Text topbox2AnswerText;

	public GameObject examboxbox1;
	public Text examboxbox1Text;
	public Button examboxbox1Button1;
	public Button examboxbox1Button2;
	public GameObject examboxbox1buybox;
	public Text examboxbox1buyboxText;
	public GameObject examboxbox2;
	public Button examboxbox2Button1;
	public Button examboxbox2Button2;
	public GameObject examboxtime;
	public Text examboxtimeText;
}
