namespace AssetBundles
{
    /// <summary>
    /// Names of the asset bundles.
    /// </summary>
    public static class Paths
    {
        public const string title_icon = "title_icon";
        public const string char_chip_icon = "char_chip_icon";
        public const string item_icon = "item_icon";
    }
}
