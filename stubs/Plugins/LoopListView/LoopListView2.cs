// Stand-in for the list-view asset: the list view makes every item through the caller's callback (nothing is
// drawn, so nothing is culled or recycled) and keeps them as its shown items.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoopListViewItem2 : MonoBehaviour
{
    public int ItemIndex;
    public object UserObjectData;
}

public class LoopListView2 : MonoBehaviour
{
    Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex;
    readonly List<LoopListViewItem2> shown = new List<LoopListViewItem2>();
    int itemTotalCount;

    public int ItemTotalCount { get { return itemTotalCount; } }
    public int ShownItemCount { get { return shown.Count; } }
    /// <summary>The item the panel was last moved to.</summary>
    public int CurrentItemIndex { get; private set; }

    public void InitListView(int itemTotalCount, Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex)
    {
        this.onGetItemByIndex = onGetItemByIndex;
        SetListItemCount(itemTotalCount);
    }

    public void SetListItemCount(int itemCount, bool resetPos = true)
    {
        itemTotalCount = itemCount;
        if (resetPos) CurrentItemIndex = 0;
        RefreshAllShownItem();
    }

    /// <summary>Makes the items again from the callback; it may end the list early by giving null.</summary>
    public void RefreshAllShownItem()
    {
        foreach (LoopListViewItem2 item in shown) Destroy(item.gameObject);
        shown.Clear();
        if (onGetItemByIndex == null) return;
        for (int i = 0; i < itemTotalCount; i++)
        {
            LoopListViewItem2 item = onGetItemByIndex(this, i);
            if (item == null) break;
            item.ItemIndex = i;
            shown.Add(item);
        }
    }

    public LoopListViewItem2 NewListViewItem(string itemPrefabName)
    {
        GameObject go = new GameObject(itemPrefabName);
        go.transform.SetParent(transform, false);
        return go.AddComponent<LoopListViewItem2>();
    }

    public LoopListViewItem2 GetShownItemByIndex(int index)
    {
        return index >= 0 && index < shown.Count ? shown[index] : null;
    }

    public void MovePanelToItemIndex(int itemIndex, float offset)
    {
        CurrentItemIndex = Mathf.Clamp(itemIndex, 0, Math.Max(itemTotalCount - 1, 0));
    }

    /// <summary>Drops the items and the callback, so the list can be set up again with InitListView.</summary>
    public void clearScrollView()
    {
        onGetItemByIndex = null;
        SetListItemCount(0);
    }
}
