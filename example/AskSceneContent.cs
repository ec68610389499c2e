using UnityEngine;
using UnityEngine.UI;

/// <summary>AskScene's content: the new question's three photo slots, each with its remove button (EkAskNewBox.photoList).</summary>
public class AskSceneContent : MonoBehaviour
{
    void Awake()
    {
        EkAskNewBox box = GetComponent<EkAskNewBox>();
        GameObject panel = transform.Find("asknewBox").gameObject;
        for (int i = 0; i < 3; i++)
        {
            GameObject slot = SceneContent.Child(panel, "photo_" + i, typeof(Image), typeof(Button));
            SceneContent.Child(slot, "remove", typeof(Button));
            box.photoList.Add(slot);
        }
    }
}
