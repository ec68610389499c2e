using UnityEngine;

/// <summary>
/// Helpers on the engine's RectTransform.
/// </summary>
public static class RectTransformExtension
{
    /// <summary>
    /// The rectangle's width and height.
    /// </summary>
    public static Vector2 getSize(this RectTransform rectTransform)
    {
        return rectTransform.rect.size;
    }
}
