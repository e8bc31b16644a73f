/*
 * Holds a dungeon achievement's description and completion state.
 */
using System;

namespace Core.VO
{
    [Serializable]
    public class DungeonAchievementVO
    {
        public bool isCompleted;
        public string description;
    }
}
