using System.Collections.Generic;
using ElroLin;
using UnityEngine.UI;

/// <summary>
/// The user's own questions: a row an ask, which opens the ask's detail as the asker's.
/// </summary>
public class EkAskOwnListScrollView : EkItemScrollView
{
	public void refreshListView()
	{
		List<ItemData> items = EkAskOwnListDataSourceMgr.Get.mItemDataList;
		showItems(items);
		for (int i = 0; i < rows.Count; i++)
		{
			ItemData item = items[i];
			rows[i].GetComponent<Button>().onClick.AddListener(() => EkAskDetailDataSourceMgr.Get.showDetail(item, true));
		}
	}
}
