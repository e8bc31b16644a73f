/*
 * Holds a dungeon's code, name, rp and the item it requires.
 */
using System;

namespace Core.VO
{
    [Serializable]
    public class DungeonVO
    {
        public int code;
        public string name;
        public int rp;
        public ItemVO require_item;
    }
}
