using System.Collections.Generic;
using ElroLin;

/// <summary>
/// The lesson detail page's rows: a copy of itembox (an EkBookDetailItemDetail) for each row of
/// EkBookDetailDataSourceMgr, showing its part of the lesson.
/// </summary>
public class EkBookDetailScrollView : EkItemScrollView
{
	public void refreshListView()
	{
		List<ItemData> items = EkBookDetailDataSourceMgr.Get.mItemDataList;
		showItems(items);
		for (int i = 0; i < rows.Count; i++)
		{
			rows[i].GetComponent<EkBookDetailItemDetail>().SetItemData(items[i], i, 0);
		}
	}
}
