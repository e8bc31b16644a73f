/*
 * Shows one dungeon achievement. The completion flag picks the icon (index 0 when completed, 1
 * otherwise) and the description's text color, so the icon list needs at least two sprites.
 */
using Core;
using Core.VO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Dungeon
{
    public class DungeonAchievementCell : BaseScript
    {
        [SerializeField]
        private Image icon;

        [SerializeField]
        private Text description;

        [SerializeField]
        private List<Sprite> achievementIcons;

        public void Init(DungeonAchievementVO vo)
        {
            icon.sprite = vo.isCompleted ? achievementIcons[0] : achievementIcons[1];
            description.text = vo.description;
            description.color = vo.isCompleted ? ColorExtensions.ToColor(0x323232ffu) : ColorExtensions.ToColor(0xaf9960ffu);
        }
    }
}
