using System;

namespace Core.VO
{
    /// <summary>
    /// A player, or a stand-in of the game, offered as support in a dungeon.
    /// </summary>
    [Serializable]
    public class DungeonSupportVO
    {
        [Serializable]
        public class Powers
        {
            public int deck_power;
            public int power;
            public int hp;
        }

        [Serializable]
        public class AttributeTypes
        {
            public int red;
            public int blue;
            public int green;
        }

        public string name;
        public TitleVO title;
        public bool real_player_flg;
        public bool friend_flg;
        public int rank;
        public UnitVO first_unit;
        public Powers powers;
        public AttributeTypes attribute_types;
        public string comment;
    }
}
