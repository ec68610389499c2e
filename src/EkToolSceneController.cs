/*
 * Scene controller that, for data whose tooltype is toolmenu, gives the tooldata item to the
 * EkToolMenuBox on the same object, builds its entries, shows it, and closes the scene once the
 * menu has slid out.
 */
using System.Collections.Generic;
using UnityEngine;
using ElroLin;

public class EkToolSceneController : EkSceneController {
	
	#region Client
	public delegate void FinishDelegate ();
	#endregion


	private FinishDelegate mFinishDone;


	public FinishDelegate FinishDone {
		get {
			return mFinishDone;
		}
		set {
			mFinishDone = value;
		}
    }

    /// <summary>
    /// datas must hold a string under tooltype. A missing key or a non-string value makes this
    /// throw, and any other tool type does nothing.
    /// </summary>
    public override void OnSet(object data)
    {
        base.OnSet(data);
		List<object> objs = data as List<object>;
		Dictionary<string,object> datas = Util.GetListObject<Dictionary<string,object>>(objs);
        string tooltype = datas["tooltype"] as string;
        if (tooltype.CompareTo("toolmenu") == 0)
        {
            ItemData menuData = datas["tooldata"] as ItemData;
            EkToolMenuBox toolMenu = gameObject.GetComponent<EkToolMenuBox>();
            toolMenu.itemdata = menuData;
            toolMenu.processDetail (objs);
            toolMenu.FinishDone = delegate() {
                SceneManager.Instance.Close(null);
            };
            toolMenu.showToolMenuBox();
        }
	}
}
