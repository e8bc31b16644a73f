/*
 * Wraps one background prefab: Init instantiates it under bgBase and names the view after its
 * asset path, and showing or hiding just toggles the view's active state.
 */
using UnityEngine;
using Core.VO;
using Core;

namespace Scenes.Episode
{
    public class EpisodeBgView : BaseScript
    {
        [SerializeField]
        GameObject bgBase;

        public void Init(string bgPath, SceneAssets assets)
        {
            name = bgPath;
            bgBase.AddPrefab(assets.Find<GameObject>(bgPath));
        }

        public void ShowImmediately()
        {
            Activate();
        }

        public void Activate()
        {
            SetActive(true);
        }

        public void Deactivate()
        {
            SetActive(false);
        }
    }
}
