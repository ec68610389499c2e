using System.Collections.Generic;
using ElroLin;
using EvroRo;
using UnityEngine.UI;

/// <summary>
/// The open question's rows; in reward mode a tap on an answer picks it as the one to reward.
/// </summary>
public class EkAskDetailScrollView : EkItemScrollView
{
	public void refreshListView()
	{
		List<ItemData> items = EkAskDetailDataSourceMgr.Get.mItemDataList;
		showItems(items);
		for (int i = 1; i < rows.Count; i++)
		{
			ek_system_lesson_answer answer = items[i].mData as ek_system_lesson_answer;
			rows[i].GetComponent<Button>().onClick.AddListener(() => answerButtonClick(answer));
		}
	}

	public void answerButtonClick(ek_system_lesson_answer answer)
	{
		EkAskDetailDataSourceMgr mgr = EkAskDetailDataSourceMgr.Get;
		if (!mgr.isDashang)
		{
			return;
		}
		foreach (ek_system_lesson_answer other in mgr.currentData.mLessonAnswer as List<ek_system_lesson_answer>)
		{
			other.Iscorrect = other == answer ? 1 : 0;
		}
		mgr.DoRefreshDataSource();
		refreshListView();
	}
}
