using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// WordScene's content: its prefabs (EkEnglishWordDataSourceMgr), each hidden and holding its box: the
/// word card with its two targets, their masks, marks and answer cards; the answer card; the five games
/// with their boxes of tiles; the test page with its questions' data source. And the title's three lives.
/// </summary>
public class WordSceneContent : MonoBehaviour
{
    void Awake()
    {
        EkEnglishWordDataSourceMgr mgr = GetComponent<EkEnglishWordDataSourceMgr>();
        GameObject card = SceneContent.Child(Prefab(mgr.wordmodel), "card", typeof(EkWordPopWordItem), typeof(Rigidbody2D), typeof(SpringJoint2D), typeof(BoxCollider2D), typeof(EkWordMainBox));
        EkWordPopWordItem pop = card.GetComponent<EkWordPopWordItem>();
        EkWordMainBox main = card.GetComponent<EkWordMainBox>();
        main.yincang = Target(pop.yincang, true);
        main.brain = Target(pop.brain, false);
        Answer(Prefab(mgr.answermodel));
        EkPlayModel0MainBox model0 = Prefab(mgr.playmodel0).AddComponent<EkPlayModel0MainBox>();
        // At the choice game's speed 4 its tiles move out in 0.3 s, done 0.5 s after a tap: after a right
        // answer's coins are saved (0.4 s), so the last word's are saved before the game is over.
        GameObject[] choices = { model0.model0selectbox2, model0.model0selectbox3, model0.model0selectbox4 };
        for (int i = 0; i < choices.Length; i++)
            foreach (GameObject tile in Tiles(choices[i], 4 + 2 * i)) tile.GetComponent<GEAnim>().m_MoveOut.Time = 1.2f;
        EkPlayModel2MainBox model2 = Prefab(mgr.playmodel2).AddComponent<EkPlayModel2MainBox>();
        GameObject[] boxes = { model2.itembox3, model2.itembox4, model2.itembox5, model2.itembox6 };
        for (int i = 0; i < boxes.Length; i++) Tiles(boxes[i], 6 + 2 * i);
        Prefab(mgr.playmodel3).AddComponent<EkPlayModel3MainBox>();
        Prefab(mgr.playmodel4).AddComponent<EkPlayModel4MainBox>();
        EkPlayModel5MainBox model5 = Prefab(mgr.playmodel5).AddComponent<EkPlayModel5MainBox>();
        Tiles(model5.currentSelectBox, 10);
        Tiles(model5.bottomSelectBox, 27);
        model5.bottomSelectBox.GetComponent<GEAnim>().m_MoveOut.Time = 0.2f;
        Prefab(mgr.testmodel).AddComponent<EkLessonTestContentBox>().scrollView.AddComponent<EkLessonTestDataSourceMgr>();
        EkWordTitleBox title = mgr.titlebox.GetComponent<EkWordTitleBox>();
        for (int i = 0; i < 3; i++) title.lifeList.Add(SceneContent.Child(mgr.titlebox, "life"));
    }

    static GameObject Prefab(GameObject prefab)
    {
        prefab.SetActive(false);
        return prefab;
    }

    /// <summary>A card's target outside the card, with nothing in it yet and its mask, mark and answer card hidden.</summary>
    static GameObject Target(GameObject target, bool top)
    {
        target.transform.SetParent(target.transform.parent.parent, false);
        EkWordBrain brain = target.AddComponent<EkWordBrain>();
        brain.isTop = top;
        brain.otherObject = null;
        EkWordMask mask = brain.zhezhao.AddComponent<EkWordMask>();
        brain.zhezhao.SetActive(false);
        EkRightAndWrongBox mark = mask.rightorwrongzhezhaoObject.AddComponent<EkRightAndWrongBox>();
        mask.rightorwrongzhezhaoObject.SetActive(false);
        Answer(mark.answerbox);
        return target;
    }

    static void Answer(GameObject answer)
    {
        answer.SetActive(false);
        answer.AddComponent<EkWordAnswerBox>();
        answer.AddComponent<EkWordAnswerItemBox1>();
    }

    static System.Collections.Generic.List<GameObject> Tiles(GameObject box, int count)
    {
        EkPlayModelSelectBox select = box.GetComponent<EkPlayModelSelectBox>();
        for (int i = 0; i < count; i++)
            select.itemList.Add(SceneContent.Child(box, "tile" + i, typeof(EkPlayModelItem), typeof(Button), typeof(GEAnim), typeof(EkPlayModelRemoveItem)));
        return select.itemList;
    }
}
