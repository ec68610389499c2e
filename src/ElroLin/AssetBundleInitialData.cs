namespace ElroLin
{
    /// <summary>
    /// One bundle a lesson's resource index lists: its name, where to fetch it and its size in bytes.
    /// </summary>
    public class AssetBundleInitialData
    {
        public string name;
        public string url;
        public long size;
    }
}
