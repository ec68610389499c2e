using UnityEngine;

/// <summary>FeedbackScene's content: the app review's stars (EkSystemReviewFeedbackBox).</summary>
public class FeedbackSceneContent : MonoBehaviour
{
    void Awake() { SceneContent.ReviewStars(this); }
}
