/*
 * Holds a unit's level, attribute type and face icon path.
 */
using System;

namespace Core.VO
{
    [Serializable]
    public class UnitVO
    {
        public int level;
        public int attribute_type;
        public string face_icon_path;
    }
}
