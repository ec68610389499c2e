using EvroRo;

/// <summary>
/// The stored user's own questions among the listed ones.
/// </summary>
public class EkAskOwnListDataSourceMgr : EkItemDataSourceMgr<EkAskOwnListDataSourceMgr>
{
	public void DoRefreshDataSource()
	{
		mItemDataList = EkAskListDataSourceMgr.Get.mItemDataList.FindAll(item => (item.mData as ek_system_lesson_ask).Userid == userid());
	}
}
