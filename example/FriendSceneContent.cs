using UnityEngine;

/// <summary>
/// FriendScene's content: the group form's name, region and introduction boxes write to the form's own
/// texts.
/// </summary>
public class FriendSceneContent : MonoBehaviour
{
    void Awake()
    {
        EkFriendGroupItemDetail form = transform.Find("groupDetailBox").GetComponent<EkFriendGroupItemDetail>();
        SceneContent.SetField(GetComponent<EkFriendGroupNameBox>(), "groupNameText", form.nameText);
        SceneContent.SetField(GetComponent<EkFriendGroupRegionBox>(), "groupRegionText", form.regionText);
        SceneContent.SetField(GetComponent<EkFriendGroupInfoBox>(), "groupInfoText", form.infoText);
    }
}
