using System.Collections.Generic;
using ElroLin;
using EvroRo;

/// <summary>
/// The sub-categories of a category: its third-level categories and, under each one's title, its
/// fourth-level entries as "thirdid=fourid=name" (fourid 0 when the third has none); one row an entry.
/// </summary>
public class EkSubCategoryDataSourceMgr : EkItemDataSourceMgr<EkSubCategoryDataSourceMgr>
{
	public ek_category_third[] thirdsData;
	public Dictionary<string, object> foursDataDictionary;
	public bool isInit;

	public void DoRefreshDataSource(ek_category_third[] thirds, Dictionary<string, object> fours)
	{
		thirdsData = thirds;
		foursDataDictionary = fours;
		mItemDataList.Clear();
		foreach (ek_category_third third in thirds)
		{
			foreach (string four in (List<string>)fours[third.Title])
			{
				ItemData item = new ItemData();
				item.mIndex = mItemDataList.Count;
				item.mName = four.Split('=')[2];
				item.mData = four;
				mItemDataList.Add(item);
			}
		}
	}
}
