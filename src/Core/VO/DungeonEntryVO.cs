using System;

namespace Core.VO
{
    /// <summary>
    /// The dungeon a player has entered and not started yet.
    /// </summary>
    [Serializable]
    public class DungeonEntryVO
    {
    }
}
