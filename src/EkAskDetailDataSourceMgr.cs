using System.Collections;
using System.Collections.Generic;
using ElroLin;
using EvroRo;

/// <summary>
/// The open question as the detail list's rows: the question, then its answers. currentData holds
/// the ek_system_lesson_ask in mData and its answers in mLessonAnswer (null while it has none).
/// While isDashang the asker picks the answer to reward (Iscorrect 1), which selectAnswer then
/// holds.
/// </summary>
public class EkAskDetailDataSourceMgr : EkItemDataSourceMgr<EkAskDetailDataSourceMgr>
{
	public ItemData currentData;
	public bool isDashang;
	public ek_system_lesson_answer selectAnswer;

	public void DoRefreshDataSource()
	{
		mItemDataList.Clear();
		ek_system_lesson_ask ask = currentData.mData as ek_system_lesson_ask;
		add(ask.Content, ask);
		List<ek_system_lesson_answer> answers = currentData.mLessonAnswer as List<ek_system_lesson_answer>;
		if (answers == null)
		{
			return;
		}
		foreach (ek_system_lesson_answer answer in answers)
		{
			add((answer.Iscorrect == 1 ? "✔ " : string.Empty) + answer.Content, answer);
		}
	}

	private void add(string name, object data)
	{
		ItemData item = new ItemData();
		item.mIndex = mItemDataList.Count;
		item.mName = name;
		item.mData = data;
		mItemDataList.Add(item);
	}

	/// <summary>
	/// Fetches the question's answers, then opens its detail; isOwn when opened from the own list.
	/// </summary>
	public void showDetail(ItemData item, bool isOwn)
	{
		ek_system_lesson_ask ask = item.mData as ek_system_lesson_ask;
		Dictionary<string, string> datas = new Dictionary<string, string>();
		datas.Add("askid", ask.Systemid.ToString());
		EkAskListDataSourceMgr.post("getlessonanswer", datas, (IDictionary reply) =>
		{
			List<ek_system_lesson_answer> answers = EkAskListDataSourceMgr.rows<ek_system_lesson_answer>(reply["data"]);
			item.mLessonAnswer = answers.Count > 0 ? answers : null;
			currentData = item;
			DoRefreshDataSource();
			GetComponent<EkAskDetailScrollView>().refreshListView();
			EkAskDetailBox box = GetComponent<EkAskDetailBox>();
			box.isOwn = isOwn;
			box.showAskDetailBox();
		});
	}
}
