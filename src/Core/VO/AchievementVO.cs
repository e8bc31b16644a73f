/*
 * Holds one achievement's code, description, completion state and list of rewards.
 */
using System;
using System.Collections.Generic;

namespace Core.VO
{
    [Serializable]
    public class AchievementVO
    {
        public int code;
        public string description;
        public bool completed;
        public List<RewardVO> rewards;
    }
}
