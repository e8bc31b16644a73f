using System.Collections.Generic;
using Core;
using UnityEngine;

namespace Shared
{
    /// <summary>
    /// A vertical list with a cell made from cellBase for each item of tableData.
    /// </summary>
    public class TableViewController<T> : BaseScript
    {
        [SerializeField] TableViewCell<T> cellBase;
        [SerializeField] RectTransform content;

        readonly List<TableViewCell<T>> cells = new List<TableViewCell<T>>();

        protected List<T> tableData = new List<T>();

        /// <summary>
        /// Lists the items last first.
        /// </summary>
        protected bool inverse;

        protected virtual float CellHeightAtIndex(int index)
        {
            return 100f;
        }

        /// <summary>
        /// Makes the cells anew from tableData; resetPosition scrolls back to the top.
        /// </summary>
        protected void UpdateContents(bool resetPosition)
        {
            cellBase.SetActive(false);
            foreach (var cell in cells) Destroy(cell.gameObject);
            cells.Clear();
            var top = 0f;
            for (var i = 0; i < tableData.Count; i++)
            {
                var index = inverse ? tableData.Count - 1 - i : i;
                var cell = content.gameObject.AddPrefab<TableViewCell<T>>(cellBase.gameObject);
                cell.SetActive(true);
                ((RectTransform)cell.transform).anchoredPosition = new Vector2(0f, -top);
                top += CellHeightAtIndex(index);
                cell.UpdateContent(tableData[index]);
                cells.Add(cell);
            }
            content.sizeDelta = new Vector2(content.sizeDelta.x, top);
            if (resetPosition) content.anchoredPosition = Vector2.zero;
        }
    }
}
