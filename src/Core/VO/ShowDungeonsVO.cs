using System;
using System.Collections.Generic;

namespace Core.VO
{
    /// <summary>
    /// A saved place in the dungeon picker: the tab, the region and their lists.
    /// </summary>
    [Serializable]
    public class ShowDungeonsVO
    {
        public DungeonTabVO dungeon_tab;
        public RegionVO region;
        public List<DungeonTabVO> dungeon_tabs;
        public List<RegionVO> regions;
        public List<DungeonVO> dungeons;
    }
}
