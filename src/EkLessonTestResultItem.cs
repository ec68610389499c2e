/*
 * Holds Inspector-set references for the test result panel that EkLessonTestResultBox fills: the
 * header and exam boxes, the graph template and statistic box, the score, time, rate and count
 * texts, the finish and restudy boxes, and the review, wrong-item, report and restudy buttons.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using ElroLin;

public class EkLessonTestResultItem : MonoBehaviour {
    //HEAD BOX
    public GameObject		testbox1;
    public GameObject		testbox2;
    public GameObject		examresultbox;

    public GameObject		exambox;

    /// <summary>
    /// Template that EkLessonTestResultBox copies under statisticbox on each exam end it processes.
    /// </summary>
    public GameObject		linegraph;
    public GameObject		series;
    public GameObject		statisticbox;

    public Text             lessonTitleText;
    public Text             lessonScopeText;
    public Text             scoreText;
    public Text             timeText;
    public Text             wrongText;
    public Text             rateText;
    public Text             doText;
    public Text             statisticText;
    public GameObject       finishbox;
    public GameObject       restudybox;
    public Text             finishText;
    public Text             restudyText;
    public Button           restudyButton;

    public GameObject       examinnerbox1;
    public GameObject       examinnerbox2;

    public Button           examButton;
    public Button           wrongButton;
    public Button           reportButton;

}
