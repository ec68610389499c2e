using System.IO;
using UnityEngine;

/// <summary>
/// One opened asset bundle. The downloaded copy under persistentDataPath is used before the one
/// shipped with the app under streamingAssetsPath.
/// </summary>
public class AssetBundleClient
{
    public delegate void FinishedDelegate(System.Object obj);

    public static readonly string Extension = ".unity3d";
    private AssetBundle bundle;

    public AssetBundleClient(string bundleName)
    {
        string path = Path.Combine(Application.persistentDataPath, bundleName + Extension);
        if (!File.Exists(path)) path = Path.Combine(Application.streamingAssetsPath, bundleName + Extension);
        bundle = AssetBundle.LoadFromFile(path);
    }

    public bool isLoaded { get { return bundle != null; } }

    public Object Load(string objName, System.Type type)
    {
        if (bundle == null || string.IsNullOrEmpty(objName)) return null;
        return bundle.LoadAsset(objName, type);
    }

}
