using System;
using System.Collections.Generic;
using ElroLin;
using UnityEngine.UI;

/// <summary>
/// The dictionary search page's list: the matching words or the past searches; a row hands its entry
/// to choose.
/// </summary>
public class EkToolSearchScrollView : EkItemScrollView
{
	public void refreshListView(List<ItemData> items, Action<ItemData> choose)
	{
		showItems(items);
		for (int i = 0; i < rows.Count; i++)
		{
			ItemData item = items[i];
			rows[i].GetComponent<Button>().onClick.AddListener(() => choose(item));
		}
	}
}
