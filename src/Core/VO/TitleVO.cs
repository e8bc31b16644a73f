/*
 * Holds a title's code and icon path.
 */
using System;

namespace Core.VO
{
    [Serializable]
    public class TitleVO
    {
        public int code;
        public string icon_path;
    }
}
