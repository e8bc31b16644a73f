using System;
using System.Collections.Generic;

namespace Core.VO
{
    /// <summary>
    /// The player's current tutorial step; None when the tutorial is finished.
    /// </summary>
    [Serializable]
    public class TutorialVO
    {
        public enum TutorialType
        {
            None,
            Story,
            Battle,
            Function,
        }

        public TutorialType tutorial_type;
        public int story_code;
        public int dungeon_code;
        public List<string> graphic_paths;

        /// <summary>
        /// Function steps take place on the home screen.
        /// </summary>
        public bool isInHome
        {
            get { return tutorial_type == TutorialType.Function; }
        }
    }
}
