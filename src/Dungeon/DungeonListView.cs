/*
 * Fills a list with one cell per dungeon, cloned from a hidden template cell, and passes the click
 * callbacks and the multi flag to each cell.
 */
using System;
using System.Collections.Generic;
using Core;
using Core.VO;
using UnityEngine;

namespace Scenes.Dungeon
{
    /// <summary>
    /// The dungeons of a tab or a region, a cell each.
    /// </summary>
    public class DungeonListView : BaseScript
    {
        /// <summary>
        /// Template only; it is kept hidden and copied once for each dungeon.
        /// </summary>
        [SerializeField]
        private DungeonListCell cellBase;

        public void Init(List<DungeonVO> dungeons, SceneAssets assets, Action<DungeonVO> onClickCell, Action<DungeonVO> onClickDropItem, bool multiFlg)
        {
            // Hiding the template keeps it from appearing as an extra entry, including when the
            // dungeon list is empty.
            cellBase.SetActive(false);
            RemoveAll();
            foreach (var dungeon in dungeons)
            {
                var cell = AddPrefab<DungeonListCell>(cellBase.gameObject);
                // Code 12 names the cell dungeon12.
                cell.name = "dungeon" + dungeon.code;
                cell.Init(dungeon, onClickCell, onClickDropItem, multiFlg);
                cell.SetActive(true);
            }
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
