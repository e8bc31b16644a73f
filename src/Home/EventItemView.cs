/*
 * Shows one event item's icon and count; Init must give the scene assets before SetItemWithShow
 * looks up the icon.
 */
using Core;
using Core.VO;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Home
{
    /// <summary>
    /// A slot that shows an event item's icon and count.
    /// </summary>
    public class EventItemView : BaseScript
    {
        [SerializeField]
        private Image icon;
        [SerializeField]
        private Text num;

        SceneAssets sceneAssets;

        public void Init(SceneAssets sceneAssets)
        {
            this.sceneAssets = sceneAssets;
        }

        public void SetItemWithShow(ItemVO itemVO)
        {
            // The icon must already be loaded into sceneAssets under the item's icon_path.
            icon.sprite = sceneAssets.Find<Sprite>(itemVO.icon_path);
            num.text = itemVO.num.ToString();
            SetActive(true);
        }

        public void Hide()
        {
            SetActive(false);
        }
    }
}
