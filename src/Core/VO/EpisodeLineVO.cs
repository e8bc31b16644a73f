/*
 * Holds one deserialized episode script line, with checks of its kind and the background prefab
 * path that its target code names.
 */
using System;

namespace Core.VO
{
    /// <summary>
    /// One line of an episode script. Lines with the same group number play together.
    /// </summary>
    [Serializable]
    public class EpisodeLineVO
    {
        /// <summary>
        /// Numbering starts at 1, so a line_type of 0, the default when the field is absent,
        /// matches none of the Is...Line checks.
        /// </summary>
        public enum LineType
        {
            Expression = 1,
            Title,
            Bg,
            Cover,
            Interlude,
            Bgm,
        }

        public LineType line_type;
        /// <summary>
        /// EpisodeVO.CurrentLines takes consecutive lines sharing this number together; the same
        /// number reappearing later in the script starts a new group.
        /// </summary>
        public int group;
        public string content;
        public string target_code;

        public bool IsExpressionLine
        {
            get { return line_type == LineType.Expression; }
        }

        public bool IsTitleLine
        {
            get { return line_type == LineType.Title; }
        }

        public bool IsBgLine
        {
            get { return line_type == LineType.Bg; }
        }

        public bool IsCoverLine
        {
            get { return line_type == LineType.Cover; }
        }

        public bool IsInterludeLine
        {
            get { return line_type == LineType.Interlude; }
        }

        public bool IsBgmLine
        {
            get { return line_type == LineType.Bgm; }
        }

        /// <summary>
        /// The background prefab a background line names.
        /// </summary>
        public string BgPath
        {
            get { return "Episode/Bg/" + target_code; }
        }
    }
}
