using UnityEngine;

/// <summary>
/// The chat's content box: it slides up while a bottom panel (the emoji or extra panel, or the
/// keyboard) is up, and down again when it closes, then reports FinishDone so the list can be laid
/// out for its new height.
/// </summary>
public class InputfieldSlideScreen : MonoBehaviour
{
    public delegate void FinishDelegate();

    public FinishDelegate FinishDone;

    /// <summary>
    /// A bottom panel is up; the box slides while this differs from its position.
    /// </summary>
    public bool isShow;

    /// <summary>
    /// The extra panel is the one up.
    /// </summary>
    public bool isAdd;

    /// <summary>
    /// The emoji panel is the one up.
    /// </summary>
    public bool isEmoji;

    /// <summary>
    /// The input field took the focus back from the extra panel, so the keyboard holds its place.
    /// </summary>
    public bool InputFieldActive;

    /// <summary>
    /// How far the box's bottom edge rises while a panel is up.
    /// </summary>
    public float slideHeight = 500f;

    private bool slid;

    void Update()
    {
        if (isShow == slid) return;
        slid = isShow;
        RectTransform rect = GetComponent<RectTransform>();
        rect.offsetMin += new Vector2(0f, slid ? slideHeight : -slideHeight);
        if (FinishDone != null) FinishDone();
    }
}
