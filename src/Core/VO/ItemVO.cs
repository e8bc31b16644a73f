/*
 * Holds an item's id, code, name, count, attribute and icon path; DungeonScene and EventItemView
 * read the icon path.
 */
using System;

namespace Core.VO
{
    [Serializable]
    public class ItemVO
    {
        public int id;
        public int code;
        public string name;
        public int num;
        public int attribute_type;
        public string icon_path;
    }
}
