using System;
using System.Collections.Generic;

namespace Core.VO
{
    /// <summary>
    /// A list of rewards (presents, drops) and the player's event items after the request.
    /// </summary>
    [Serializable]
    public class RewardListVO
    {
        public List<RewardVO> rewards;
        public List<ItemVO> event_items;
    }
}
