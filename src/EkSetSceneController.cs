/*
 * Scene controller whose OnSet shows the attached settings box and closes the scene through
 * SceneManager once the box reports it is finished.
 */
using System.Collections.Generic;
using ElroLin;

public class EkSetSceneController : EkSceneController
{
	public delegate void FinishDelegate();

	public EkCategoryDataSourceMgr mCategoryDataSourceMgr;

	private FinishDelegate mFinishDone;

	public FinishDelegate FinishDone
	{
		get
		{
			return mFinishDone;
		}
		set
		{
			mFinishDone = value;
		}
	}

	public override void OnSet(object data)
	{
		base.OnSet(data);
		Dictionary<string, object> listObject = Util.GetListObject<Dictionary<string, object>>(data as List<object>);
		EkSetBox setBox = base.gameObject.GetComponent<EkSetBox>();
		// The callback is set before showSetBox, so the box's finish closes the scene.
		setBox.FinishDone = delegate
		{
			SceneManager.Instance.Close();
		};
		setBox.showSetBox();
	}
}
