/*
 * Holds a region's flags and its thumb and image paths, which DungeonScene loads as sprites.
 */
using System;

namespace Core.VO
{
    [Serializable]
    public class RegionVO
    {
        public int code;
        public bool new_flg;
        public bool clear_flg;
        public bool selectable_flg;
        public string thumb_path;
        public string image_path;
    }
}
