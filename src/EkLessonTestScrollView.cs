using System;
using System.Collections.Generic;
using ElroLin;
using EvroRo;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The test's page: the question at EkLessonTestDataSourceMgr's pageIndex in a copy of itembox (an
/// EkLessonTestItemBox): its number, its word, its choices ("A. …") on the buttons under testbox1.
/// Picking one answers the question (its row saved, counted right or wrong) and turns to the next
/// page; with showAnswer set the page stays and answerbox tells the right answer. Once the test is
/// over the answers only show.
/// </summary>
public class EkLessonTestScrollView : EkItemScrollView
{
	public void refreshListView()
	{
		OnJumpPage(EkLessonTestDataSourceMgr.Get.pageIndex);
	}

	public void OnJumpPage(int index)
	{
		List<ItemData> items = EkLessonTestDataSourceMgr.Get.mItemDataList;
		if (items.Count == 0) return;
		index = Mathf.Clamp(index, 0, items.Count - 1);
		EkLessonTestDataSourceMgr.Get.pageIndex = index;
		showItems(items.GetRange(index, 1));
		EkLessonTestItemBox box = rows[0].GetComponent<EkLessonTestItemBox>();
		ek_user_lesson_examcontent_records exam = (ek_user_lesson_examcontent_records)items[index].mData;
		box.titleText.text = (index + 1) + "/" + items.Count;
		box.wordText.text = exam.Title;
		string[] options = exam.Options.Split('|');
		for (int i = 0; i < options.Length; i++)
		{
			string letter = EkLessonExtraConstant.getOptionName(i);
			Transform option = box.testbox1.transform.GetChild(i);
			option.Find("Text").GetComponent<Text>().text = letter + ". " + options[i];
			option.GetComponent<Button>().onClick.AddListener(() => answer(exam, letter));
		}
		EkLessonManager lesson = EkLessonManager.Instance;
		box.answerbox.SetActive(lesson.testOrExamOver || lesson.showAnswer && exam.Useranswer != string.Empty);
		box.meanText.text = "正确答案: " + exam.Rightanswer + "  你的答案: " + exam.Useranswer;
	}

	private void answer(ek_user_lesson_examcontent_records exam, string letter)
	{
		EkLessonManager lesson = EkLessonManager.Instance;
		if (lesson.testOrExamOver || exam.Useranswer != string.Empty) return;
		exam.Useranswer = letter;
		exam.Clientdate = DateTime.Now.Ticks.ToString();
		EkInitManager.Instance.UserQuery.UPDATE(exam, "id", exam.Id);
		lesson.testDoList.Add(exam);
		(letter == exam.Rightanswer ? lesson.testRightList : lesson.testWrongList).Add(exam);
		EkEnglishWordDataSourceMgr.Get.currentModel.GetComponent<EkLessonTestContentBox>().showCount();
		EkEnglishWordDataSourceMgr.Get.currentTestCard.GetComponent<EkLessonTestCardBox>().processCardContent();
		OnJumpPage(EkLessonTestDataSourceMgr.Get.pageIndex + (lesson.showAnswer ? 0 : 1));
	}
}
