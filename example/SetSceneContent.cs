using UnityEngine;

/// <summary>SetScene's content: the app review's stars (EkSetReviewBox).</summary>
public class SetSceneContent : MonoBehaviour
{
    void Awake() { SceneContent.ReviewStars(this); }
}
