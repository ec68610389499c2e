/*
 * Holds the parts of a tile or prompt window for other code to fill, plus state kept per tile; it
 * has no behaviour of its own.
 */
using System;
using ElroLin;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A game tile or prompt window: its view parts, and the state the games keep on it.
/// </summary>
public class EkPlayModelItem : MonoBehaviour
{
    public Text text;
    public Image icon;
    public Image topImage;
    public Image bottomImage;
    public GameObject box;
    public GameObject bg1;
    public GameObject bg2;
    public GameObject border;
    public GameObject help;
    public Button backButton;
    public Button removeButton;
    public Button promptButton;
    public Button nextButton;

    public GameObject promptDownload;
    public Text promptTitleText;
    public Text promptStatusText;
    public Text promptContentText;
    public RectTransform promptContentRect;
    public Text promptProgressText;
    public Image promptProgressImage;
    public Button promptBuyButton;
    public Text promptBuyText;
    public Button promptCloseButton;

    public InputField coinInputField;
    public Slider coinSlider;
    public Text maxText;
    public Button coinBuyButton;
    public Button coinCloseButton;

    /// <summary>
    /// NonSerialized keeps Unity from saving these or showing them in the Inspector, so each new
    /// copy starts with the defaults given here.
    /// </summary>
    [NonSerialized] public BookData bookdata;
    [NonSerialized] public GameObject selectObject;
    [NonSerialized] public Vector3 oldPos;
    [NonSerialized] public int order;
    /// <summary>
    /// These start as empty strings rather than null, so a fresh tile's letters can be compared or
    /// joined at once.
    /// </summary>
    [NonSerialized] public string rightletter = string.Empty;
    [NonSerialized] public string selectLetter = string.Empty;
    [NonSerialized] public bool isok;
    [NonSerialized] public bool isremove;
    [NonSerialized] public bool isSelect;
}
