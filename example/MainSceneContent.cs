using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// MainScene's content: the five tab pages and their menu items (EkHomeSceneController.pageArray,
/// menuArray; the home page shown first), the store page's EkHomeStore with its seven plan lines and
/// its three plans (plan_1 to plan_3).
/// </summary>
public class MainSceneContent : MonoBehaviour
{
    void Awake()
    {
        GameObject[] pages = new GameObject[5], menus = new GameObject[5];
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i] = SceneContent.Child(gameObject, "page" + i);
            pages[i].SetActive(i == 0);
            menus[i] = SceneContent.Child(gameObject, "menu" + i, typeof(EkMenuItem));
        }
        EkHomeStore store = pages[1].AddComponent<EkHomeStore>();
        for (int i = 0; i < 7; i++) SceneContent.Child(SceneContent.Child(store.content1, "line" + i, typeof(GEAnim)), "Text", typeof(Text));
        for (int i = 1; i <= 3; i++)
        {
            GameObject plan = SceneContent.Child(store.content2, "plan_" + i, typeof(Button), typeof(GEAnim));
            SceneContent.Child(plan, "Text1", typeof(Text));
            SceneContent.Child(plan, "Text2", typeof(Text));
            GameObject price = SceneContent.Child(plan, "Image");
            if (i < 3) SceneContent.Child(price, "Text", typeof(Text));
            else
            {
                SceneContent.Child(price, "Text1", typeof(TMPro.TextMeshProUGUI));
                SceneContent.Child(price, "Text2", typeof(Text));
            }
        }
        EkHomeSceneController home = GetComponent<EkHomeSceneController>();
        foreach (var f in new (string, object)[] { ("pageArray", pages), ("menuArray", menus), ("currentPage", pages[0]), ("currentMenu", menus[0]) })
            SceneContent.SetField(home, f.Item1, f.Item2);
    }
}
