/*
 * Fills one cell of a drop-item list in one of two ways. Init reveals the reward only when its get
 * flag is set, and otherwise shows a placeholder icon and name. SetRewardItem always reveals the
 * reward together with its count. SetRewardItem hides the clear-reward mark, so SetClearRewardFlg
 * must run after it for the mark to stay visible.
 */
using Core;
using Core.VO;
using DG.Tweening;
using Scenes.Item;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Dungeon
{
    public class DropItemCell : BaseScript
    {
        [SerializeField]
        private RewardCellView rewardCell;

        [SerializeField]
        private GameObject unknownItemIcon;

        [SerializeField]
        private Image clearRewardFlg;

        [SerializeField]
        private Text dropName;

        public void Init(RewardVO vo, SceneAssets assets)
        {
            // The reward cell is filled only for obtained items; for unobtained ones it is hidden
            // on the next lines instead.
            if(vo.get_flg)
            {
                rewardCell.Init(vo, assets.Find<Sprite>(vo.icon_path));
                rewardCell.ShowBg();
                rewardCell.ShowFrame();
                rewardCell.Show();
            }
            rewardCell.SetActive(vo.get_flg);
            unknownItemIcon.SetActive(!vo.get_flg);

            dropName.text = vo.get_flg ? vo.name : "？？？";
        }

        public void SetRewardItem(RewardVO vo, SceneAssets assets)
        {
            clearRewardFlg.SetActive(false);
            rewardCell.Init(vo, assets.Find<Sprite>(vo.icon_path));
            rewardCell.ShowNumber(vo.num, true);
            rewardCell.ShowBg();
            rewardCell.ShowFrame();
            rewardCell.Show();
            rewardCell.SetActive(true);
            unknownItemIcon.SetActive(false);

            dropName.text = vo.name;
        }

        public void SetClearRewardFlg()
        {
            clearRewardFlg.SetActive(true);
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
