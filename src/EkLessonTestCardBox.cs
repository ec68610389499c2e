using System.Collections.Generic;
using ElroLin;
using EvroRo;
using UnityEngine.UI;

/// <summary>
/// The test's answer card: a cell for each question of the list on show with its number and, once
/// answered, a mark (right ✓ or wrong ✗ where answers show, else ●); a cell turns to its page.
/// examIndex and wrongIndex keep the page each review was left on, examOrWrong the review on show
/// (1 all the answers, 2 the wrong ones).
/// </summary>
public class EkLessonTestCardBox : EkItemScrollView
{
	public int examIndex;
	public int wrongIndex;
	public int examOrWrong;

	public void processCardContent()
	{
		List<ItemData> items = EkLessonTestDataSourceMgr.Get.mItemDataList;
		bool shown = EkLessonManager.Instance.testOrExamOver || EkLessonManager.Instance.showAnswer;
		showItems(items);
		for (int i = 0; i < rows.Count; i++)
		{
			ek_user_lesson_examcontent_records exam = (ek_user_lesson_examcontent_records)items[i].mData;
			string mark = exam.Useranswer == string.Empty ? string.Empty : !shown ? " ●" : exam.Useranswer == exam.Rightanswer ? " ✓" : " ✗";
			rows[i].transform.Find("Text").GetComponent<Text>().text = exam.Position + mark;
			int page = i;
			rows[i].GetComponent<Button>().onClick.AddListener(() =>
				EkEnglishWordDataSourceMgr.Get.currentModel.GetComponent<EkLessonTestContentBox>().scrollView.GetComponent<EkLessonTestScrollView>().OnJumpPage(page));
		}
	}
}
