using System;
using System.Collections.Generic;
using System.Linq;

namespace Core.VO
{
    [Serializable]
    public class EpisodeVO
    {
        public int code;
        public string title;
        public string reward_serif;
        public List<GardenUnitVO> units;
        public List<EpisodeLineVO> lines;

        /// <summary>
        /// The lines from the index that share its group, in order; empty past the end.
        /// </summary>
        public List<EpisodeLineVO> CurrentLines(int index)
        {
            if (index >= lines.Count) return new List<EpisodeLineVO>();
            var group = lines[index].group;
            return lines.Skip(index).TakeWhile(line => line.group == group).ToList();
        }

        public List<string> BgAssetNames
        {
            get { return lines.Where(line => line.IsBgLine).Select(line => line.BgPath).Distinct().ToList(); }
        }

        /// <summary>
        /// Prefabs of the units that bring their own chip.
        /// </summary>
        public List<string> ChipNames
        {
            get { return units.Where(unit => unit.avatar.default_flg).Select(unit => unit.path).Distinct().ToList(); }
        }

        /// <summary>
        /// Body textures of the units dressed on the shared avatar.
        /// </summary>
        public List<string> ChipBodyNames
        {
            get { return units.Where(unit => !unit.avatar.default_flg).Select(unit => unit.body_path).Distinct().ToList(); }
        }

        /// <summary>
        /// Hair textures of the units dressed on the shared avatar.
        /// </summary>
        public List<string> ChipClothingNames
        {
            get { return units.Where(unit => !unit.avatar.default_flg).Select(unit => unit.avatar.Path(unit.shape_type)).Distinct().ToList(); }
        }

        public List<string> ChipIconNames
        {
            get { return units.Select(unit => unit.icon_path).Distinct().ToList(); }
        }

        /// <summary>
        /// The icon of the unit that hands over the reward: the first one.
        /// </summary>
        public string RewardChipIconName
        {
            get { return units.Count > 0 ? units[0].icon_path : null; }
        }
    }
}
