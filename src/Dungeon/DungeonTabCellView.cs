/*
 * Draws one dungeon tab from a texture. Clicks report both the tab data and the cell itself, so
 * the caller can move the focus highlight between cells.
 */
using Core;
using Core.VO;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Dungeon
{
    public class DungeonTabCellView : Core.BaseScript
    {
        [SerializeField]
        private Image image;

        [SerializeField]
        private Button button;

        [SerializeField]
        private GameObject focus;

        [SerializeField]
        private GameObject alert;

        public void Init(DungeonTabVO vo, Texture2D texture, Action<DungeonTabVO, DungeonTabCellView> onClick)
        {
            // The sprite spans the whole texture with its pivot at the bottom-left corner, and
            // clamping stops the texture from repeating at its edges.
            var rect = new Rect(0, 0, texture.width, texture.height);
            texture.wrapMode = TextureWrapMode.Clamp;
            image.sprite = Sprite.Create(texture, rect, Vector2.zero);

            button.SetListener(() => {
                onClick(vo, this);
            });

            // The alert badge shows whenever the tab's num is non-zero.
            alert.SetActive(vo.num != 0);

            if (!vo.selectable_flg)
            {
                button.SetInteractable(false);
            }
            else
            {
                button.SetInteractable(true);
            }
        }

        public void Focus()
        {
            focus.SetActive(true);
            AppEventHandler.Select(button);
        }

        public void Unfocus()
        {
            focus.SetActive(false);
        }

        /// <summary>
        /// Destroys only the sprite made in Init; the texture stays with whoever passed it in.
        /// </summary>
        public override void Dispose()
        {
            Destroy(image.sprite);
            image.sprite = null;
        }
    }
}
