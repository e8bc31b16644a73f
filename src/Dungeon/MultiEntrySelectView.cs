/*
 * A popup offering owner and entry actions for a dungeon, each passing the dungeon to its own
 * callback. Both sides show the same RP value from dungeon.rp. A required-item block appears only
 * when the dungeon has one, and the background and close button both hide the popup.
 */
using Core;
using Core.VO;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Dungeon
{
    public class MultiEntrySelectView : BaseScript
    {
        [SerializeField]
        Button background;

        [SerializeField]
        private Button ownerButton;

        [SerializeField]
        private Text ownerRp;

        [SerializeField]
        private Text entryRp;

        [SerializeField]
        private GameObject requiredItem;

        [SerializeField]
        private Image requiredItemIcon;

        [SerializeField]
        private Text requiredItemNum;

        [SerializeField]
        private Button entryButton;

        [SerializeField]
        private Button closeButton;

        /// <summary>
        /// The listeners capture this dungeon, so each Init rebinds both buttons to the dungeon
        /// last passed in.
        /// </summary>
        public void Init(DungeonVO dungeon, System.Action<DungeonVO> onClickOwnerButton, System.Action<DungeonVO> onClickEntryButton, SceneAssets assets)
        {
            background.SetListener(Hide);
            closeButton.SetListener(Hide);

            ownerButton.SetListener(() => { onClickOwnerButton(dungeon); });

            ownerRp.text = "RP " + dungeon.rp;
            entryRp.text = "RP " + dungeon.rp;

            // A require_item code of zero means there is no required item, so the block is hidden.
            if(dungeon.require_item.code != 0)
            {
                requiredItem.SetActive(true);

                requiredItemNum.text = dungeon.require_item.num.ToString();
                requiredItemIcon.sprite = assets.Find<Sprite>(dungeon.require_item.icon_path);
            }
            else
            {
                requiredItem.SetActive(false);
            }

            entryButton.SetListener(() => { onClickEntryButton(dungeon); });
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
