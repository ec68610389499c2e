/*
 * Rebuilds the bag list from the user database, with one row for each product row of the stored
 * user; a null query result leaves the list empty.
 */
using ElroLin;
using EvroRo;

/// <summary>
/// The bag: the stored user's products with their counts.
/// </summary>
public class EkBagDataSourceMgr : EkItemDataSourceMgr<EkBagDataSourceMgr>
{
	public void DoRefreshDataSource()
	{
		mItemDataList.Clear();
		ek_user_product[] products = EkInitManager.Instance.UserQuery.SELECT<ek_user_product>("userid", userid());
		if (products == null)
		{
			return;
		}
		foreach (ek_user_product product in products)
		{
			ItemData item = new ItemData();
			item.mIndex = mItemDataList.Count;
			// A product titled "Pen" with count 3 is shown as "Pen x3".
			item.mName = product.Title + " x" + product.Count;
			item.mData = product;
			mItemDataList.Add(item);
		}
	}
}
