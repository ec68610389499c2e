// Scene content: what the app's scenes and prefabs carry beyond the blank placeholders that the engine
// stand-in makes, built by one content component a scene (registered first with the scene's root
// components, so it is in place before their Awake). These are its shared pieces.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class SceneContent
{
    /// <summary>A new child of the parent with the components, added once it is in place.</summary>
    public static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        foreach (Type t in components) child.AddComponent(t);
        return child;
    }

    /// <summary>The five stars of a review box (EkSetItemBox.starList).</summary>
    public static void ReviewStars(Component scene)
    {
        GameObject box = scene.transform.Find("reviewBox").gameObject;
        EkSetItemBox item = box.GetComponent<EkSetItemBox>();
        for (int i = 0; i < 5; i++) item.starList.Add(Child(box, "star" + i, typeof(Image)).GetComponent<Image>());
    }

    /// <summary>Sets a script's serialized field, private or public, as the scene would.</summary>
    public static void SetField(object owner, string name, object value)
    {
        owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(owner, value);
    }
}
