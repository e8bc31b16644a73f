/*
 * Holds a gacha's code, slide images and draw buttons, and builds the asset path of its tab.
 */
using System;
using System.Collections.Generic;

namespace Core.VO
{
    [Serializable]
    public class GachaVO
    {
        public int code;
        public List<string> slide_paths;
        public List<GachaButtonVO> buttons;

        public string TabPath()
        {
            // Code 5 gives Gacha/Tab/5.
            return "Gacha/Tab/" + code;
        }
    }
}
