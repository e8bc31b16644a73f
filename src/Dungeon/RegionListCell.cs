/*
 * A table cell for one region, plus the data object that feeds it. RegionInfo looks up the
 * thumbnail once, when it is built. UpdateContent then binds the click callback, the new and clear
 * badges and the thumbnail each time the table reuses the cell.
 */
using UnityEngine;
using Shared;
using System;
using Core.VO;
using Core;
using UnityEngine.UI;

namespace Scenes.Dungeon
{
    public class RegionListCell : TableViewCell<RegionInfo>
    {
        [SerializeField]
        private Image newIcon; 
        [SerializeField]
        private Image clearIcon; 
        [SerializeField]
        private Image chapterImage;

        [SerializeField]
        private Button button;

        public override void UpdateContent(RegionInfo info)
        {
            button.SetListener(() => {
                info.onClickRegionCell(info.vo);
            });

            newIcon.SetActive(info.vo.new_flg);
            clearIcon.SetActive(info.vo.clear_flg);
            chapterImage.sprite = info.asset;
            // Regions that are not selectable stay visible, but their button does not react to
            // clicks.
            if (!info.vo.selectable_flg)
            {
                button.SetInteractable(false);
            }
            else
            {
                button.SetInteractable(true);
            }
        }
    }

    public class RegionInfo
    {
        public RegionVO vo;
        public Sprite asset;
        public Action<RegionVO> onClickRegionCell;

        public RegionInfo(RegionVO vo, SceneAssets assets, Action<RegionVO> onClickRegionCell)
        {
            this.vo = vo;
            asset = assets.Find<Sprite>(vo.thumb_path);
            this.onClickRegionCell = onClickRegionCell;
        }
    }
}
