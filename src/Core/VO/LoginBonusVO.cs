using System;
using System.Collections.Generic;

namespace Core.VO
{
    /// <summary>
    /// A login bonus board: its rewards by day and the days received so far.
    /// </summary>
    [Serializable]
    public class LoginBonusVO
    {
        public List<RewardVO> rewards;
        public string board_path;
        public string title_path;
        public int days;
        public bool received_now;
    }
}
