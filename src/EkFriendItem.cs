/*
 * Holds the widget references of a friend profile card, which EkFriendDetailBox fills and toggles
 * and whose buttons and slider it wires to its actions.
 */
using UnityEngine;
using UnityEngine.UI;

public class EkFriendItem : MonoBehaviour {

  public Text usernameText;
  public Image onlineImage;
  public Image faceImage;
  public Text xuehaoText;
  public Text shenfenText;
  public Text jueseText;
  public Button markButton;
  public Text regionText;
  public Text schoolText;
  public Text infoText;

  public GameObject banner;
  public GameObject black;

  public Dropdown bannerDropdwon;
  /// <summary>
  /// Read by the detail box as 0 or non-zero only.
  /// </summary>
  public Slider blackSlider;

  public GameObject addFriend;
  public GameObject sendMessage;
  public GameObject removegroup;
  public Button addButton;
  public Button sendButton;
  public Button removeButton;
}
