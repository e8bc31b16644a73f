/*
 * Holds the next achievement as the server sends it.
 */
using System;

namespace Core.VO
{
    [Serializable]
    public class AchievementListVO
    {
        public AchievementVO next_achievement;
    }
}
