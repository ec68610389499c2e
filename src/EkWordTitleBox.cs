/*
 * Holds references to the title bar's widgets so other scripts can reach them; it has no behaviour
 * of its own.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EkWordTitleBox : MonoBehaviour {

    public GameObject back;
    public GameObject title1;
    public GameObject title2;
    public GameObject pick;
    public GameObject submit;
    public GameObject jump;
    public GameObject border;
    public Image bgImage;
    public Image backIcon;
    public Text backText;
    public Button backButton;
    public Text title1Text;
    public Text title2Text1;
    public Text title2Text2;
    public Image pickIcon;
    public Text pickText;
    public Button pickButton;
    public Text submitText;
    public Button submitButton;
    public Image borderImage;
    public Button jumpButton;
    public GameObject coinbar;
    public GameObject clockbar;
    public GameObject life;
    public Text coinText;
    public Button coinButton;
    public Slider clockSlider;
    public Text clockText;
    /// <summary>
    /// EkWordSceneController activates timebox in study mode and plays the GAui MoveIn animation on
    /// timeIcon once the study clock starts.
    /// </summary>
    public GameObject timebox;
    public GameObject timeIcon;
    public Text timeText;
    public List<GameObject> lifeList;
    public ElroLin.EkTimeClock timeclock;
}
