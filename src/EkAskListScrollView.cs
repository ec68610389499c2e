using System.Collections.Generic;
using ElroLin;
using UnityEngine.UI;

/// <summary>
/// The question list: a row an ask, which opens the ask's detail.
/// </summary>
public class EkAskListScrollView : EkItemScrollView
{
	public void refreshListView()
	{
		List<ItemData> items = EkAskListDataSourceMgr.Get.mItemDataList;
		showItems(items);
		for (int i = 0; i < rows.Count; i++)
		{
			ItemData item = items[i];
			rows[i].GetComponent<Button>().onClick.AddListener(() => EkAskDetailDataSourceMgr.Get.showDetail(item, false));
		}
	}
}
