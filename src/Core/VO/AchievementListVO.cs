using System;
using System.Collections.Generic;

namespace Core.VO
{
    [Serializable]
    public class AchievementListVO
    {
        public List<AchievementVO> achievements;
        public AchievementVO next_achievement;
    }
}
