using ElroLin;
using EvroRo;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The test on show in the word scene: its page of questions (scrollView) and its bottom bar. It opens
/// at the first question not answered yet; the title bar's submit ends it, and so does the clock when
/// the test has a time limit (the skill's Examtime minutes less the time a resumed attempt used): the
/// attempt then goes to the result box of the answer card.
/// </summary>
public class EkLessonTestContentBox : MonoBehaviour
{
	public GameObject bottombox;
	public GameObject scrollView;
	private bool submitted;

	void Start()
	{
		EkEnglishWordDataSourceMgr mgr = EkEnglishWordDataSourceMgr.Get;
		EkLessonManager lesson = EkLessonManager.Instance;
		EkLessonTestDataSourceMgr data = EkLessonTestDataSourceMgr.Get;
		data.DoRefreshDataSource();
		data.pageIndex = data.mItemDataList.FindIndex(i => ((ek_user_lesson_examcontent_records)i.mData).Useranswer == string.Empty);
		scrollView.GetComponent<EkLessonTestScrollView>().refreshListView();
		mgr.currentTestCard.GetComponent<EkLessonTestCardBox>().processCardContent();
		EkLessonTestBottomBox bottom = bottombox.GetComponent<EkLessonTestBottomBox>();
		bottom.rightbox.SetActive(lesson.showAnswer);
		bottom.wrongbox.SetActive(lesson.showAnswer);
		bottom.timebox.SetActive(lesson.limitTime);
		showCount();
		EkWordTitleBox title = mgr.titlebox.GetComponent<EkWordTitleBox>();
		title.submit.SetActive(true);
		title.submitButton.onClick.AddListener(submit);
		if (lesson.limitTime)
		{
			ek_lesson_skill skill = (ek_lesson_skill)lesson.bookItemData.mLessonSkill;
			ek_user_lesson_examlist_records record = (ek_user_lesson_examlist_records)lesson.currentExamListRecord;
			mgr.timeclock.OnRecoveryTimeChanged.AddListener(() => text(bottom.timebox, mgr.timeclock.RemainingTimeString));
			mgr.timeclock.FinishDone = submit;
			mgr.timeclock.GiveInifiniteSeconds2((int.Parse(skill.Examtime) * 60 - float.Parse(record.Usedtime)).ToString());
		}
	}

	/// <summary>
	/// The bottom bar's counts: answered of all, right, wrong.
	/// </summary>
	public void showCount()
	{
		EkLessonManager lesson = EkLessonManager.Instance;
		EkLessonTestBottomBox bottom = bottombox.GetComponent<EkLessonTestBottomBox>();
		text(bottom.dobox, lesson.testDoList.Count + "/" + EkLessonTestDataSourceMgr.Get.TotalItemCount);
		text(bottom.rightbox, lesson.testRightList.Count.ToString());
		text(bottom.wrongbox, lesson.testWrongList.Count.ToString());
	}

	private static void text(GameObject box, string value)
	{
		box.transform.Find("Text").GetComponent<Text>().text = value;
	}

	private void submit()
	{
		if (submitted) return;
		submitted = true;
		EkEnglishWordDataSourceMgr mgr = EkEnglishWordDataSourceMgr.Get;
		mgr.timeclock.FinishDone = null;
		mgr.endTime = Time.realtimeSinceStartup;
		EkLessonTestResultBox result = mgr.currentTestCard.GetComponent<EkLessonTestResultBox>();
		result.processExamEnd();
		result.showTestResultBox();
	}
}
