using System.Collections.Generic;
using ElroLin;
using UnityEngine.UI;

/// <summary>
/// The home list of the user's lessons; a lesson opens its detail page.
/// </summary>
public class EkHomeScrollView1 : EkItemScrollView
{
	public void refreshListView()
	{
		List<ItemData> items = EkHomeDataSourceMgr1.Get.mItemDataList;
		showItems(items);
		for (int i = 0; i < rows.Count; i++)
		{
			ItemData item = items[i];
			rows[i].GetComponent<Button>().onClick.AddListener(() => EkHomeSceneController.Instance.showBookDetail(item));
		}
	}
}
