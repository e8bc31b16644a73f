/*
 * Shows a region's detail image, looked up in the scene assets by the region's image path; Show
 * and Hide toggle the whole object.
 */
using Core;
using Core.VO;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Dungeon
{
    public class RegionDetailView : BaseScript
    {
        [SerializeField]
        private Image image;

        public void Init(RegionVO region, SceneAssets assets)
        {
            image.sprite = assets.Find<Sprite>(region.image_path);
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
