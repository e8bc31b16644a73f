using System;
using Core;
using Core.VO;
using Shared;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Item
{
    /// <summary>
    /// An item's icon and count, with focus, EXP bonus and inactive marks.
    /// </summary>
    public class ItemCellView : BaseScript
    {
        [SerializeField] Image icon;
        [SerializeField] Text num;
        [SerializeField] GameObject focus;
        [SerializeField] GameObject expBonus;
        [SerializeField] GameObject inactiveCover;
        [SerializeField] Button button;
        [SerializeField] LongTap longTap;

        public ItemVO itemVO { get; private set; }

        /// <summary>
        /// A click and a long press hand the cell to their callbacks.
        /// </summary>
        public void Init(Action<ItemCellView> onClick, Action<ItemCellView> onLongTap)
        {
            button.SetListener(() => onClick(this));
            longTap.onLongTap = () => onLongTap(this);
        }

        public void SetData(ItemVO itemVO, Sprite icon)
        {
            this.itemVO = itemVO;
            this.icon.sprite = icon;
            num.text = itemVO.num.ToString();
            this.icon.SetActive(false);
            focus.SetActive(false);
            expBonus.SetActive(false);
            Activate(true);
        }

        public void ShowIcon()
        {
            icon.SetActive(true);
        }

        public void Focus()
        {
            focus.SetActive(true);
        }

        public void UnFocus()
        {
            focus.SetActive(false);
        }

        /// <summary>
        /// An inactive cell is covered and can't be clicked.
        /// </summary>
        public void Activate(bool active)
        {
            inactiveCover.SetActive(!active);
            button.SetInteractable(active);
        }

        public void ShowEXPBonus()
        {
            expBonus.SetActive(true);
        }

        public void HideEXPBonus()
        {
            expBonus.SetActive(false);
        }
    }
}
