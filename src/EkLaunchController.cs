using ElroLin;
using UnityEngine;

/// <summary>
/// LaunchScene's controller.
/// </summary>
public class EkLaunchController : EkSceneController
{
    public override void OnSet(object data)
    {
        base.OnSet(data);
        Debug.Log("LaunchScene");
        EkInitManager.Instance.initCloudDB();
    }
}
