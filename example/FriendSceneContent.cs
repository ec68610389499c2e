// FriendScene's content beyond blank placeholders, as its scene would carry it: the group form's name, region
// and introduction boxes write to the form's own texts.
using System.Reflection;
using UnityEngine;

public class FriendSceneContent : MonoBehaviour
{
    void Awake()
    {
        EkFriendGroupItemDetail form = Field<GameObject>(GetComponent<EkFriendGroupBox>(), "groupDetailBox").GetComponent<EkFriendGroupItemDetail>();
        SetField(GetComponent<EkFriendGroupNameBox>(), "groupNameText", form.nameText);
        SetField(GetComponent<EkFriendGroupRegionBox>(), "groupRegionText", form.regionText);
        SetField(GetComponent<EkFriendGroupInfoBox>(), "groupInfoText", form.infoText);
    }

    /// <summary>A serialized field, as the scene would set it.</summary>
    static FieldInfo Serialized(object owner, string name) { return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public); }

    static T Field<T>(object owner, string name) { return (T)Serialized(owner, name).GetValue(owner); }

    static void SetField(object owner, string name, object value) { Serialized(owner, name).SetValue(owner, value); }
}
