/*
 * Turns region VOs into RegionInfo rows that share one click callback and asks the table to redraw
 * them.
 */
using Shared;
using Core.VO;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Scenes.Dungeon
{
    public class RegionListView : TableViewController<RegionInfo>
    {
        public void Init(List<RegionVO> regions, SceneAssets assets, System.Action<RegionVO> onClickRegionCell)
        {
            tableData = regions.Select((region) => { return new RegionInfo(region, assets, onClickRegionCell); }).ToList();
            UpdateContents(true);
        }

        /// <summary>
        /// Every row uses the same height of 120, whatever the index.
        /// </summary>
        protected override float CellHeightAtIndex(int index)
        {
            return 120;
        }

        public void Show()
        {
            this.SetActive(true);
        }

        public void Hide()
        {
            this.SetActive(false);
        }
    }
}
