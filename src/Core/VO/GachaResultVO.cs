using System;

namespace Core.VO
{
    /// <summary>
    /// One result of a draw: the unit drawn and, when the player had it, what it turned into.
    /// </summary>
    [Serializable]
    public class GachaResultVO
    {
        public RewardVO reward;
        public RewardVO converted_reward;
        public bool new_flg;
        public RarityType before_rarity_type;
        public RarityType after_rarity_type;
        public int before_max_level;
        public int after_max_level;

        public RewardVO GetRewardForView()
        {
            return converted_reward ?? reward;
        }

        public bool IsNewUnit()
        {
            return new_flg && reward.content_type == RewardType.Unit;
        }

        public bool HasUnitEvolved()
        {
            return after_rarity_type > before_rarity_type;
        }
    }
}
