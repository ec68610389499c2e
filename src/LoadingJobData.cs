using System.Collections.Generic;
using CydeLin;
using ElroLin;

/// <summary>
/// What a loading job does: the popup it shows (dialogType), the asset bundles it loads, and then
/// either finishedDelegate or the scene it opens with the loaded objects and the extras.
/// </summary>
public class LoadingJobData
{
    public delegate void FinishedDelegate(List<object> obj, LoadingJobController job);

    public string nextSceneName;
    public Dictionary<string, object> extras = new Dictionary<string, object>();
    public FinishedDelegate finishedDelegate;
    public DialogType dialogType;
    public List<AssetBundleData> assetBundles = new List<AssetBundleData>();
    public bool nextScenePopUp;
    public bool showLoadingMessage;
    public bool loadingScreenasync;
    public float shieldAlpha = 0.5f;
    public float ScreenSmoothLoad;

    public LoadingJobData(string nextSceneName)
    {
        this.nextSceneName = nextSceneName;
    }

    public void PutExtra(string key, object value)
    {
        extras[key] = value;
    }

    public object GetExtra(string key)
    {
        object value;
        return extras.TryGetValue(key, out value) ? value : null;
    }
}
