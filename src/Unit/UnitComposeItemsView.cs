/*
 * Item picker for unit composition: it fills a five-column list, keeps one selected item and
 * forwards the pick to the put-item dialog. The filter condition is kept on App.core, so it
 * outlives this view. Init hooks the list callbacks and has to run before SetItemVOs.
 */
using Shared;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Core;
using Core.VO;
using Core.Resource;
using Scenes.Item;

namespace Scenes.Unit
{
    public class UnitComposeItemsView : BaseScript
    {
        [SerializeField] private UnitComposePutItemDialogView putItemView;

        private const int ColNum = 5;

        private Core.VO.UnitVO unitVO;
        private UnitScene scene;
        private SceneAssets assets;
        /// <summary>
        /// Looked up on every access, so the list component must sit on the same GameObject as this
        /// view.
        /// </summary>
        private UnitComposeItemListParentView listParentView { get { return GetComponent<UnitComposeItemListParentView>(); } }

        private Scenes.Item.ItemCellView selectedItemCellView;
        public Core.VO.ItemVO selectedItemVO { get; private set; }

        public void Init(Core.VO.UnitVO unitVO, UnitScene scene, SceneAssets assets)
        {
            if (App.core.unitComposeItemListConditionInfo == null)
            {
                App.core.unitComposeItemListConditionInfo = new Scenes.Item.ItemListConditionInfo();
            }

            this.unitVO = unitVO;
            this.scene = scene;

            this.assets = assets;

            selectedItemCellView = null;
            selectedItemVO = null;

            listParentView.onInit = OnInitListItem;
            listParentView.onClick = OnClickListItem;
            listParentView.onLongTap = OnLongTapListItem;
        }

        public void SetItemVOs(List<ItemVO> itemVOs)
        {
            listParentView.Init(itemVOs, ColNum, assets);
        }

        public void UpdateItemVOs(List<ItemVO> itemVOs)
        {
            listParentView.UpdateItemVOs(itemVOs);

            // Replacing the items also clears the selection.
            UnSelect();
        }

        public void UnSelect()
        {
            if (selectedItemCellView != null)
            {
                selectedItemCellView.UnFocus();
            }
            selectedItemCellView = null;
            selectedItemVO = null;
        }

        public void UpdateList()
        {
            listParentView.Show(App.core.unitComposeItemListConditionInfo, selectedItemVO);

            if (selectedItemVO != null)
            {
                // When the current filter hides the selected item, the selection is dropped and
                // the item is taken out of the put dialog as well.
                if (!listParentView.IsDisplay(selectedItemVO))
                {
                    selectedItemCellView = null;
                    selectedItemVO = null;
                    putItemView.RemoveItem();
                }
            }
        }

        private void OnInitListItem(ItemCellView itemCellView)
        {
            // An id of 0 stands for no selection; the check on selectedItemCellView keeps an item
            // whose id is 0 from being focused when nothing is selected.
            var itemId = selectedItemVO != null ? selectedItemVO.id : 0;
            if (selectedItemCellView != null && itemId == itemCellView.itemVO.id)
            {
                itemCellView.Focus();
            }
            else
            {
                // Items with a count of zero are shown inactive unless they are the selected one.
                if (itemCellView.itemVO.num == 0)
                {
                    itemCellView.Activate(false);
                }
            }

            // The EXP bonus mark shows on items whose attribute matches the unit's.
            if (unitVO.attribute_type == itemCellView.itemVO.attribute_type)
            {
                itemCellView.ShowEXPBonus();
            }
            else
            {
                itemCellView.HideEXPBonus();
            }
        }

        private void OnClickListItem(ItemCellView itemCellView)
        {
            scene.cri.Play(5);

            if (selectedItemCellView != null)
            {
                var itemId = selectedItemVO != null ? selectedItemVO.id : 0;
                // アイテム選択解除
                if (itemId != itemCellView.itemVO.id)
                {
                    selectedItemCellView.UnFocus();
                }
            }

            selectedItemCellView = itemCellView;
            selectedItemVO = selectedItemCellView.itemVO;

            selectedItemCellView.Focus();
            putItemView.PutItem(itemCellView.itemVO);
            putItemView.Show();

            // Refreshing after the pick redraws the list with the new selectedItemVO.
            UpdateList();
        }

        private void OnLongTapListItem(ItemCellView itemCellView)
        {
        }

        /// <summary>
        /// Stores the new filter on App.core before refreshing, so later Init calls reuse it.
        /// </summary>
        private void OnSelectItemFilter(ItemListConditionInfo conditionInfo)
        {
            App.core.unitComposeItemListConditionInfo = conditionInfo;
            UpdateList();
        }
    }
}
