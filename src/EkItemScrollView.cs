using System;
using System.Collections.Generic;
using ElroLin;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rows of a list: a copy of itembox under content for each entry, whose "Text" child shows the
/// entry's name and whose "Icon" child shows its sprite when it has one.
/// </summary>
public class EkItemScrollView : MonoBehaviour
{
	public GameObject itembox;
	public Transform content;

	protected List<GameObject> rows = new List<GameObject>();

	protected void showItems(List<ItemData> items)
	{
		foreach (GameObject old in rows)
		{
			old.transform.SetParent(null);
			Destroy(old);
		}
		rows.Clear();
		itembox.SetActive(false);
		foreach (ItemData item in items)
		{
			GameObject row = Instantiate(itembox);
			row.transform.SetParent(content, false);
			row.SetActive(true);
			row.transform.Find("Text").GetComponent<Text>().text = item.mName;
			Sprite sprite = item.mSprite as Sprite;
			if (sprite != null)
			{
				row.transform.Find("Icon").GetComponent<Image>().sprite = sprite;
			}
			rows.Add(row);
		}
	}

	/// <summary>
	/// The rows, each handing its entry to open when tapped.
	/// </summary>
	public void showItems(List<ItemData> items, Action<ItemData> open)
	{
		showItems(items);
		for (int i = 0; i < rows.Count; i++)
		{
			ItemData item = items[i];
			rows[i].GetComponent<Button>().onClick.AddListener(() => open(item));
		}
	}
}
