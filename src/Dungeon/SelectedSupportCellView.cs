/*
 * A slot that shows the chosen support. Reset puts it in an empty state with a placeholder name
 * and a disabled button. SetData fills in the title icon and name and enables the button, whose
 * click passes the support back.
 */
using Core;
using Core.VO;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Dungeon
{
    public class SelectedSupportCellView : BaseScript
    {
        [SerializeField]
        private GameObject emptyTitleFrame;

        [SerializeField]
        private GameObject title;

        [SerializeField]
        private Image titleIcon;

        [SerializeField]
        private Text selectedSupportName;

        [SerializeField]
        private Button button;

        public void Reset()
        {
            title.SetActive(false);
            emptyTitleFrame.SetActive(true);
            selectedSupportName.text = "未選択";
            // Disabling the Button component stops clicks from firing while the slot is empty.
            button.enabled = false;
        }

        public void SetData(DungeonSupportVO support, SceneAssets assets, System.Action<DungeonSupportVO> onClick)
        {
            titleIcon.sprite = assets.Find<Sprite>(support.title.icon_path);

            emptyTitleFrame.SetActive(false);
            title.SetActive(true);
            selectedSupportName.text = support.name;
            button.SetListener(() => { onClick(support); });

            button.enabled = true;
        }
    }
}
