using ElroLin;
using EvroRo;

/// <summary>
/// The missions list: the stored user's visible tasks (ek_user_assignment), in their stored order.
/// </summary>
public class EkAssignmentDataSourceMgr : EkItemDataSourceMgr<EkAssignmentDataSourceMgr>
{
	public void DoRefreshDataSource()
	{
		mItemDataList.Clear();
		ek_user_assignment[] assignments = EkInitManager.Instance.UserQuery.SELECT<ek_user_assignment>("userid", userid());
		if (assignments == null)
		{
			return;
		}
		foreach (ek_user_assignment assignment in assignments)
		{
			if (assignment.Visible != 0)
			{
				continue;
			}
			ItemData item = new ItemData();
			item.mIndex = mItemDataList.Count;
			item.mName = assignment.Title;
			item.mData = assignment;
			mItemDataList.Add(item);
		}
	}
}
