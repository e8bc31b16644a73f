/*
 * A dialog shown when a dungeon cannot start for lack of its required item. It names the dungeon
 * and shows the held count against the required count. Either the background or the OK button
 * closes it.
 */
using Core;
using Core.VO;
using Scenes.Item;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Shared;

namespace Scenes.Dungeon
{
    public class DungeonTriggerItemView : BaseScript
    {
        [SerializeField]
        private Button background;

        [SerializeField]
        private Button okButton;

        [SerializeField]
        private Text description;

        [SerializeField]
        private Text itemName;

        [SerializeField]
        private Text itemNums;

        [SerializeField]
        private ItemCellView itemCell;

        public void Init(DungeonVO dungeon, List<ItemVO> items, SceneAssets sceneAssets)
        {
            background.SetListener(Hide);
            okButton.SetListener(Hide);

            description.text = string.Format("「{0}」を開始するのに\n必要なアイテムが不足しています", dungeon.name);

            // The item is looked up by the required item's code, so items must contain an entry
            // with that code.
            var item = items.Find(i => i.code == dungeon.require_item.code);
            itemName.text = item.name;
            // The held count is colored with rich-text markup; for example, holding 2 of 5 shows a
            // colored 2 followed by /5.
            itemNums.text = string.Format("<color=#f13333>{0}</color>/{1}", item.num, dungeon.require_item.num);

            itemCell.SetData(item, sceneAssets.Find<Sprite>(item.icon_path));
            itemCell.ShowIcon();
        }

        public void Show()
        {
            SetActive(true);
        }

        public void Hide()
        {
            SetActive(false);
        }
    }
}
