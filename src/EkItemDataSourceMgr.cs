using System.Collections.Generic;
using ElroLin;
using UnityEngine;

/// <summary>
/// The entries of one of the screen's lists. Get is the data source of the open screen; its list view
/// sits on the same object.
/// </summary>
public class EkItemDataSourceMgr<T> : MonoBehaviour where T : EkItemDataSourceMgr<T>
{
	static T instance;

	public static T Get
	{
		get { return instance; }
	}

	public List<ItemData> mItemDataList = new List<ItemData>();

	protected virtual void Awake()
	{
		instance = (T)this;
	}

	protected static int userid()
	{
		return int.Parse(Register.GetString("userid", "0"));
	}
}
