/*
 * Rebuilds a scroll list of reward cells, one per drop entry. Set destroys the cells from the
 * previous call, then ShowReward adds the prefab under the scroll content, gives it the reward and
 * its icon sprite, and records it in cells so the next Set can remove it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Core.VO;

namespace Scenes.Catalog
{
    public class CatalogEnemyDropItemsView : Core.BaseScript
    {
        [SerializeField]
        private ScrollRect scrollRect;

        [SerializeField]
        private GameObject prefab;

        private List<Core.RewardCellView> cells = new List<Core.RewardCellView>();

        public void Set(List<RewardVO> rewards, SceneAssets assets)
        {
            foreach (var cell in cells)
            {
                // Unity defers Destroy to the end of the frame, so old cells briefly coexist with
                // the new ones.
                Destroy(cell.gameObject);
            }
            cells.Clear();

            foreach (var reward in rewards)
            {
                ShowReward(reward, assets);
            }
        }

        void ShowReward(RewardVO reward, SceneAssets assets)
        {
            var root = scrollRect.content.gameObject;
            var view = root.AddPrefab<Core.RewardCellView>(prefab);
            view.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            var iconSprite = assets.Find<Sprite>(reward.icon_path);
            view.Init(reward, iconSprite);
            view.Show();
            view.ShowBg();
            view.ShowFrame();
            view.ShowNumber(reward.num, true);
            cells.Add(view);
        }
    }
}
