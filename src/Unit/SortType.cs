namespace Scenes.Unit
{
    /// <summary>
    /// The order of a unit list, and the value a unit cell shows for it.
    /// </summary>
    public enum SortType
    {
        Level,
    }
}
