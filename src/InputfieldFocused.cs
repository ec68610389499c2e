using UnityEngine;

/// <summary>
/// Marks the chat's input field; the chat box looks it up on the field, nothing is read from it.
/// </summary>
public class InputfieldFocused : MonoBehaviour
{
}
