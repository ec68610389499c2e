using System;
using System.Collections;
using ElroLin;
using EvroRo;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The open dictionary's search page, slid in over the tool menu. While nothing is typed its list
/// shows the words searched before (a tap types one again); typed text lists the dictionary's words
/// that begin with it, and a tap on one records the search (pushed when the menu closes) and shows
/// the word's result cards. itemData is the tool menu's item of the dictionary.
/// </summary>
public class EkToolSearchBox : MonoBehaviour
{
	[SerializeField] private GameObject searchBox;
	public InputField searchInputField;
	public ItemData itemData;

	void Awake()
	{
		searchInputField.onValueChanged.AddListener(searchWord);
	}

	public void showSearchBox()
	{
		StartCoroutine(MoveIn(searchBox));
	}

	public void refreshHistorySearch()
	{
		EkToolHistoryDataSourceMgr.Get.DoRefreshDataSource();
		if (string.IsNullOrEmpty(searchInputField.text))
		{
			searchWord(string.Empty);
		}
	}

	public void searchWord(string text)
	{
		EkToolSearchScrollView view = GetComponent<EkToolSearchScrollView>();
		if (string.IsNullOrEmpty(text))
		{
			view.refreshListView(EkToolHistoryDataSourceMgr.Get.mItemDataList, item => searchInputField.text = item.mName);
			return;
		}
		EkToolSearchDataSourceMgr.Get.DoRefreshDataSource(text);
		view.refreshListView(EkToolSearchDataSourceMgr.Get.mItemDataList, item => showWord(item.mData as ek_english_word));
	}

	public void showWord(ek_english_word word)
	{
		saveSearch(word);
		EkToolSearchResultBox result = GetComponent<EkToolSearchResultBox>();
		result.bookdata = EkToolSearchDataSourceMgr.Get.getBookData(word);
		result.reset();
		result.processDictionaryWord();
		result.showResultBox();
		refreshHistorySearch();
	}

	/// <summary>
	/// The dictionary's search row of the word, made or dated anew, to be pushed.
	/// </summary>
	private void saveSearch(ek_english_word word)
	{
		ek_system_lesson lesson = itemData.mLesson as ek_system_lesson;
		ek_system_search[] rows = EkInitManager.Instance.SystemQuery.SELECT<ek_system_search>("wordid", word.Wordid);
		ek_system_search row = rows == null ? null : Array.Find(rows, r => r.Lessonid == lesson.Lessonid);
		bool isNew = row == null;
		if (isNew)
		{
			row = new ek_system_search();
		}
		row.Lessonid = lesson.Lessonid;
		row.Wordid = word.Wordid;
		row.Word = word.Word;
		row.Builddate = DateTime.Now.Ticks.ToString();
		row.Push = 1;
		if (isNew)
		{
			EkInitManager.Instance.SystemQuery.INSERT(row);
		}
		else
		{
			EkInitManager.Instance.updateData_ek_system_search(row);
		}
	}

	private IEnumerator MoveIn(GameObject box)
	{
		yield return null;
		GEAnim anim = box.GetComponent<GEAnim>();
		anim.Reset();
		anim.MoveIn(eGUIMove.SelfAndChildren);
	}
}
