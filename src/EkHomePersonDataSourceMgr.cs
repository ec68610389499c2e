using ElroLin;
using UnityEngine;

/// <summary>
/// The person tab's entries: the account (or sign-in while nobody is signed in) and the settings, with
/// the sprites the tab loaded into EkHomeDataSourceMgr1.homeBundleObject.
/// </summary>
public class EkHomePersonDataSourceMgr : EkItemDataSourceMgr<EkHomePersonDataSourceMgr>
{
	public void DoRefreshDataSource()
	{
		mItemDataList.Clear();
		addItem(isLogin() ? "个人资料" : "登录/注册", "home_person");
		addItem("设置", "home_set");
	}

	void addItem(string name, string spriteName)
	{
		ItemData item = new ItemData();
		item.mIndex = mItemDataList.Count;
		item.mName = name;
		item.mSpriteName = spriteName;
		if (EkHomeDataSourceMgr1.Get.homeBundleObject != null)
		{
			item.mSprite = EkHomeDataSourceMgr1.Get.homeBundleObject.Find(o => o is Sprite && ((Sprite)o).name == spriteName);
		}
		mItemDataList.Add(item);
	}

	/// <summary>
	/// Signed in means a stored phone plus a stored user code or password, as the ask screen checks it.
	/// </summary>
	public bool isLogin()
	{
		return Register.GetString("phone", "0") != "0"
			&& (Register.GetString("usercode", "0") != "0" || Register.GetString("userpassword", "0") != "0");
	}
}
