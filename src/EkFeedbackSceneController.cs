using System.Collections.Generic;
using ElroLin;
using UnityEngine.UI;

/// <summary>
/// FeedbackScene's controller, a popup. Opened with "type" "time" when the day's study time is
/// over: the lesson of "lessondata" may be liked, or reviewed through the like box's dislike, and
/// the FinishDelegates in "timedelegate" run once it is closed. Opened with "type" "wrong" it
/// shows the form to report a wrong item ("subject", its word), closed once the report is sent.
/// </summary>
public class EkFeedbackSceneController : EkSceneController
{
    public delegate void FinishDelegate();

    public Button closeButton;
    private List<object> delegateList;

    public override void OnSet(object data)
    {
        base.OnSet(data);
        Dictionary<string, object> dic = Util.GetListObject<Dictionary<string, object>>(data as List<object>);
        object delegates;
        if (dic != null && dic.TryGetValue("timedelegate", out delegates)) delegateList = delegates as List<object>;
        closeButton.onClick.AddListener(closeButtonClick);
        object type;
        if (dic != null && dic.TryGetValue("type", out type) && "time".Equals(type))
        {
            EkLikeFeedbackBox like = GetComponent<EkLikeFeedbackBox>();
            like.itemData = dic["lessondata"] as ItemData;
            like.showLikeFeedbackBox();
        }
        if (dic != null && dic.TryGetValue("type", out type) && "wrong".Equals(type))
        {
            EkLessonWrongFeedbackBox wrong = GetComponent<EkLessonWrongFeedbackBox>();
            wrong.bookdata = dic["subject"] as BookData;
            wrong.FinishDone = OnClickClose;
            wrong.showLessonWrongBox();
        }
    }

    public void closeButtonClick()
    {
        OnClickClose();
        if (delegateList == null) return;
        foreach (object finish in delegateList) ((FinishDelegate)finish)();
    }
}
