using UnityEngine;
using UnityEngine.UI;

/// <summary>CategoryScene's content: the exam menu's five difficulty stars, hidden until a lesson's difficulty shows them.</summary>
public class CategorySceneContent : MonoBehaviour
{
    void Awake()
    {
        GameObject head = transform.Find("testDetailBox").GetComponent<EkLessonCategoryTestItemDetailBox>().topbox1;
        Image[] stars = new Image[5];
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i] = SceneContent.Child(head, "star" + i, typeof(Image)).GetComponent<Image>();
            stars[i].gameObject.SetActive(false);
        }
        head.GetComponent<EkLessonCategoryTestInnerBox>().topbox1StarArray = stars;
    }
}
