namespace Scenes.Dungeon
{
    /// <summary>
    /// Which panel a support cell shows.
    /// </summary>
    public enum SupportDisplayType
    {
        DeckPower,
        AttrBalance,
        Comment,
    }
}
