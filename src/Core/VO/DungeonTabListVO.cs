using System;
using System.Collections.Generic;

namespace Core.VO
{
    /// <summary>
    /// The dungeon tabs with the regions or dungeons of one tab; region and dungeon lists come back
    /// in it too.
    /// </summary>
    [Serializable]
    public class DungeonTabListVO
    {
        public List<DungeonTabVO> dungeon_tabs;
        public int first_tab_code;
        public List<RegionVO> regions;
        public List<DungeonVO> dungeons;
    }
}
