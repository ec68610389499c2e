using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The fields, buttons and texts of a settings panel (bind e-mail, passwords, review, cloud backup).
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
}
