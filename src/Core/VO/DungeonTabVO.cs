/*
 * Holds a dungeon tab: its code, name, count, flags and the image that LoadWithSelectTab
 * downloads.
 */
using System;

namespace Core.VO
{
    [Serializable]
    public class DungeonTabVO
    {
        public int code;
        public string name;
        public int num;
        public bool selectable_flg;
        public bool region_flg;
        public string image_path;
    }
}
