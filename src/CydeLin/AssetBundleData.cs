using System;

namespace CydeLin
{
    /// <summary>
    /// One object to load from an asset bundle: the bundle's name, the object's name and type, and
    /// the delegate that gets the loaded object (null when it is missing).
    /// </summary>
    public class AssetBundleData
    {
        public string bundleName;
        public string objName;
        public Type type = typeof(UnityEngine.Object);
        public AssetBundleClient.FinishedDelegate finishedDelegate;

        public AssetBundleData(string bundleName)
        {
            this.bundleName = bundleName;
        }

        public AssetBundleData(string bundleName, string objName, Type type)
        {
            this.bundleName = bundleName;
            this.objName = objName;
            this.type = type;
        }
    }
}
