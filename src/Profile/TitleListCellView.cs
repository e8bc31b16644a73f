using System;
using Core;
using Core.VO;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Profile
{
    /// <summary>
    /// A title in a list: its icon; a click hands the cell to the callback.
    /// </summary>
    public class TitleListCellView : BaseScript
    {
        [SerializeField] Image icon;
        [SerializeField] Button button;
        [SerializeField] GameObject focus;
        [SerializeField] GameObject equipped;

        public TitleVO vo { get; private set; }

        public void Init(Action<TitleListCellView> onClick)
        {
            button.SetListener(() => onClick(this));
        }

        /// <summary>
        /// Shows the title; the cell is focused when its code is the selected one and marked when it
        /// is the equipped one (-1 for none).
        /// </summary>
        public void SetData(TitleVO vo, Sprite icon, int selectedCode, int equippedCode)
        {
            this.vo = vo;
            this.icon.sprite = icon;
            focus.SetActive(vo.code == selectedCode);
            equipped.SetActive(vo.code == equippedCode);
        }

        public void Focus()
        {
            focus.SetActive(true);
        }

        public void Unfocus()
        {
            focus.SetActive(false);
        }
    }
}
