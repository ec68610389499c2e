/*
 * Gives the answer popup its behaviour: showAnswerBox empties the input and slides the panel in,
 * and the submit button builds one answer from the open question and the stored user id. The
 * post's success handler adds the returned rows to that question's answers, redraws the detail
 * list and slides the panel out. On failure the panel stays open and keeps the typed text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElroLin;
using EvroRo;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Answers another's question (itemData, the open question): the text goes to ask/putlessonanswer
/// and the answer joins the question's detail list.
/// </summary>
public class EkAskAnswerBox : MonoBehaviour
{
	[SerializeField]
	private GameObject answerBox;

	public InputField contentInputField;
	public Button submitButton;

	public ItemData itemData;

	void Awake()
	{
		submitButton.onClick.AddListener(submitButtonClick);
	}

	public void showAnswerBox()
	{
		contentInputField.text = string.Empty;
		GEAnim anim = answerBox.GetComponent<GEAnim>();
		anim.Reset();
		anim.MoveIn(eGUIMove.SelfAndChildren);
	}

	public void hiddenAnswerBox()
	{
		answerBox.GetComponent<GEAnim>().MoveOut(eGUIMove.SelfAndChildren);
	}

	public void submitButtonClick()
	{
		// Only an empty string is refused; text made only of spaces is still sent.
		if (string.IsNullOrEmpty(contentInputField.text))
		{
			EkAskListDataSourceMgr.toast("回答不能为空！");
			return;
		}
		ek_system_lesson_ask ask = itemData.mData as ek_system_lesson_ask;
		ek_system_lesson_answer answer = new ek_system_lesson_answer();
		answer.Askid = ask.Systemid;
		// A missing userid gives 0; a stored value that is not a whole number makes int.Parse
		// throw before anything is sent.
		answer.Userid = int.Parse(Register.GetString("userid", "0"));
		answer.Lessonid = ask.Lessonid;
		answer.Skillid = ask.Skillid;
		answer.Content = contentInputField.text;
		answer.Date = DateTime.Now.Ticks.ToString();
		answer.Clientdate = answer.Date;
		Dictionary<string, string> datas = new Dictionary<string, string>();
		datas.Add("userid", Register.GetString("userid", "0"));
		datas.Add("lessonanswer", JsonUtil.ToJson(new List<ek_system_lesson_answer> { answer }));
		EkAskListDataSourceMgr.post("putlessonanswer", datas, (IDictionary reply) =>
		{
			// mLessonAnswer is null while the question has no answers, so the first answer starts
			// a new list.
			List<ek_system_lesson_answer> answers = itemData.mLessonAnswer as List<ek_system_lesson_answer> ?? new List<ek_system_lesson_answer>();
			answers.AddRange(EkAskListDataSourceMgr.rows<ek_system_lesson_answer>(reply["data"]));
			itemData.mLessonAnswer = answers;
			EkAskDetailDataSourceMgr.Get.DoRefreshDataSource();
			EkAskListDataSourceMgr.Get.GetComponent<EkAskDetailScrollView>().refreshListView();
			EkAskListDataSourceMgr.toast("回答成功！");
			hiddenAnswerBox();
		});
	}
}
