/*
 * Keeps an item list and shows the items that pass IsDisplay on a grid of ItemCellView clones,
 * placed by column and row. Init sets the column count and assets and hides the template cell;
 * UpdateItemVOs swaps the list and starts loading the icons from the item_icon bundle; Show takes
 * each icon from assets by its icon_path. Cells are created once and afterwards only hidden and
 * reused, so the pool never shrinks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AssetBundles;
using Core;
using Core.VO;
using UnityEngine;

namespace Scenes.Item
{
    /// <summary>
    /// Items laid out in rows of a column count as ItemCellViews, only those the filter lets
    /// through.
    /// </summary>
    public class ItemListParentView : BaseScript
    {
        const float ColumnWidth = 120f;

        [SerializeField] ItemCellView cellBase;
        [SerializeField] RectTransform content;

        readonly List<ItemCellView> cells = new List<ItemCellView>();
        List<ItemVO> itemVOs = new List<ItemVO>();
        ItemListConditionInfo conditionInfo;
        int colNum = 1;
        SceneAssets assets;

        public Action<ItemCellView> onInit;
        public Action<ItemCellView> onClick;
        public Action<ItemCellView> onLongTap;

        public void Init(List<ItemVO> itemVOs, int colNum, SceneAssets assets)
        {
            // Must be at least 1, because Show divides the index by it.
            this.colNum = colNum;
            this.assets = assets;
            cellBase.SetActive(false);
            UpdateItemVOs(itemVOs);
        }

        /// <summary>
        /// Takes the items and loads their icons.
        /// </summary>
        public void UpdateItemVOs(List<ItemVO> itemVOs)
        {
            this.itemVOs = itemVOs;
            StartCoroutine(assets.LoadAssetsFromBundle(Paths.item_icon, itemVOs.Select(i => i.icon_path).ToList(), typeof(Sprite)));
        }

        protected virtual float CellHeightAtIndex(int index)
        {
            return 100f;
        }

        /// <summary>
        /// Lays the shown items out anew on the cells it keeps, and scrolls to the row of the selected
        /// one.
        /// </summary>
        public void Show(ItemListConditionInfo conditionInfo, ItemVO selectedItemVO)
        {
            this.conditionInfo = conditionInfo;
            foreach (var cell in cells) cell.SetActive(false);
            var shown = itemVOs.Where(IsDisplay).ToList();
            var rowTop = 0f;
            for (var i = 0; i < shown.Count; i++)
            {
                var row = i / colNum;
                // rowTop grows by the previous row's height at the first cell of each new row. For
                // example, with colNum 3 and heights of 100, cells 0 to 2 sit at y 0 and cells 3
                // to 5 at y -100, and cell 4 sits at x 120.
                if (i > 0 && i % colNum == 0) rowTop += CellHeightAtIndex(row - 1);
                // Scrolls the content to the top of the selected item's row; if that item is
                // filtered out, the scroll position is left as it was.
                if (shown[i] == selectedItemVO) content.anchoredPosition = new Vector2(0f, rowTop);
                // A cell is created only when the index reaches the pool size, so existing cells
                // are reused in order.
                if (i == cells.Count) cells.Add(content.gameObject.AddPrefab<ItemCellView>(cellBase.gameObject));
                var cell = cells[i];
                cell.SetActive(true);
                ((RectTransform)cell.transform).anchoredPosition = new Vector2(i % colNum * ColumnWidth, -rowTop);
                cell.SetData(shown[i], assets.Find<Sprite>(shown[i].icon_path));
                cell.ShowIcon();
                // onInit, onClick and onLongTap must be assigned before Show. These lambdas read
                // the fields when a cell fires, so a callback assigned later still takes effect.
                cell.Init(c => onClick(c), c => onLongTap(c));
                onInit(cell);
            }
        }

        public bool IsDisplay(ItemVO itemVO)
        {
            // An item counts only if it is in the current list and, when a condition is set,
            // matches that condition.
            return itemVOs.Contains(itemVO) && (conditionInfo == null || conditionInfo.IsMatch(itemVO));
        }
    }
}
