using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lesson detail page's top: its cover, titles, category path, credits, creation date, study
/// counts, the five rating counts and up to three study status marks.
/// </summary>
public class EkBookDetailTop : MonoBehaviour
{
	public Image bookIcon;
	public Image studystatus1;
	public Image studystatus2;
	public Image studystatus3;
	public Text bookTitleText;
	public Text bookExtraTitleText;
	public Text bookCatePathText;
	public Text studyScoreText;
	public Text studyScoreText2;
	public Text buildDateText;
	public Text studyCountText;
	public Text rate1Text;
	public Text rate2Text;
	public Text rate3Text;
	public Text rate4Text;
	public Text rate5Text;
}
