/*
 * Holds a garden unit's art paths and its avatar, whose hair path is chosen by the unit's body
 * shape type.
 */
using System;

namespace Core.VO
{
    [Serializable]
    public class GardenUnitVO
    {
        [Serializable]
        public class Avatar
        {
            public bool default_flg;
            public string hair_path;

            public string Path(int shapeType)
            {
                // A hair_path of hair with shape type 2 gives hair_2.
                return hair_path + "_" + shapeType;
            }
        }

        public int code;
        public string unit_name;
        public string path;
        public string body_path;
        public int shape_type;
        public string icon_path;
        public Avatar avatar;
    }
}
