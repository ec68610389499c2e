using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The fields, buttons and texts of a settings panel (bind e-mail, passwords, review, cloud backup),
/// or of an entry of a tool menu.
/// </summary>
public class EkSetItemBox : MonoBehaviour
{
    public InputField phoneInputField;
    public InputField codeInputField;
    public InputField emailInputField;
    public InputField oldInputField;
    public InputField newInputField1;
    public InputField newInputField2;
    public InputField contentInputField;

    public Button codeButton;
    public Text codeButtonText;
    public Button submitButton;
    public Text errorText;

    /// <summary>
    /// The review's stars, first to last.
    /// </summary>
    public List<Image> starList = new List<Image>();

    /// <summary>
    /// A tool menu's entry: its icon and title, the lesson it opens (ek_system_lesson), the lock shown
    /// until the lesson's resources are downloaded with its download button, and whether newer
    /// resources wait on the server.
    /// </summary>
    public Image itemIco;
    public Text itemText;
    public GameObject lockbox;
    public Button lockButton;
    public object mLesson;
    public bool isUpdate;
}
