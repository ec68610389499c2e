/*
 * Holds the group panel's widgets so that EkFriendGroupBox can show, hide and fill them per mode:
 * the editable top, name, banner and add boxes, and the read-only detail top and list boxes.
 */
using UnityEngine;
using UnityEngine.UI;

public class EkFriendGroupItemDetail : MonoBehaviour {

    public GameObject topbox;
    public Button faceButton;
    public Image GroupIco;

    public GameObject detailTopBox;
    public Image detailGroupIco;
    public Text detailNameText;
    public Text detailSearchText;
    public Text detailRegionText;
    public GameObject detailListBox;


    public GameObject namebox;
    public Text nameText;
    public Button nameButton;

    public Text regionText;
    public Button regionButton;

    public GameObject infobox;
    public Text infoText;
    public Button infoButton;

    public GameObject bannerbox;
    public Slider ismodifySlider;
    public Slider statusSlider;

    public GameObject addbox;
    public Button addButton;
    /// <summary>
    /// Saves the edits in EDIT, unlike EkFriendGroupBox's own modifyButton, which switches between
    /// detail and edit.
    /// </summary>
    public Button modifyButton;
    public Button removeButton;
}
