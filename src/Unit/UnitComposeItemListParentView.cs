/*
 * Item list for unit composition, with every row a fixed 92 units high.
 */
using Shared;
using UnityEngine;
using UnityEngine.UI;
using Core.VO;
using Scenes.Item;

namespace Scenes.Unit
{
    public class UnitComposeItemListParentView : ItemListParentView
    {
        protected override float CellHeightAtIndex(int index)
        {
            return 92f;
        }
    }
}
