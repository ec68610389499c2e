using System.Collections.Generic;
using UnityEngine;

namespace CydeLin
{
    /// <summary>
    /// Loads objects out of asset bundles, keeping each bundle open once it is read.
    /// </summary>
    public class AssetBundleManager
    {
        private static AssetBundleManager instance;
        private Dictionary<string, AssetBundleClient> clients = new Dictionary<string, AssetBundleClient>();

        public static AssetBundleManager Instance
        {
            get
            {
                if (instance == null) instance = new AssetBundleManager();
                return instance;
            }
        }

        /// <summary>The object, or null when the bundle or the object is missing.</summary>
        public Object Load(AssetBundleData data)
        {
            AssetBundleClient client;
            if (!clients.TryGetValue(data.bundleName, out client) || !client.isLoaded)
            {
                client = new AssetBundleClient(data.bundleName);
                clients[data.bundleName] = client;
            }
            return client.Load(data.objName, data.type);
        }

        public void LoadAssetBundle(AssetBundleData data, AssetBundleClient.FinishedDelegate finished)
        {
            Object obj = Load(data);
            if (data.finishedDelegate != null) data.finishedDelegate(obj);
            if (finished != null) finished(obj);
        }

    }
}
