using UnityEngine;

/// <summary>
/// Finds a descendant of a game object by name, at any depth.
/// </summary>
public static class GameObjectExtension
{
    /// <summary>
    /// The first descendant with the name, searching each child's subtree in turn; else a direct
    /// child found by transform.Find, or null.
    /// </summary>
    public static GameObject FindChildObject(this GameObject obj, string name)
    {
        GameObject found = findInChildren(obj.transform, name);
        if (found != null) return found;
        Transform child = obj.transform.Find(name);
        return child != null ? child.gameObject : null;
    }

    /// <summary>
    /// The T component of the named descendant, or null when there is none.
    /// </summary>
    public static T FindChildObject<T>(this GameObject obj, string name) where T : Component
    {
        GameObject found = obj.FindChildObject(name);
        return found != null ? found.GetComponent<T>() : null;
    }

    private static GameObject findInChildren(Transform parent, string name)
    {
        foreach (Transform child in parent)
        {
            if (child.name == name) return child.gameObject;
            GameObject found = findInChildren(child, name);
            if (found != null) return found;
        }
        return null;
    }
}
