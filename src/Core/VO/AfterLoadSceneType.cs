namespace Core.VO
{
    /// <summary>
    /// Where a banner leads.
    /// </summary>
    public enum AfterLoadSceneType
    {
        Solo = 1,
        Multi,
        Gacha,
        Shop,
        DailyShop,
        Information,
    }
}
