/*
 * Entry point of the episode scene. Load shows a loading overlay and fetches the episode through
 * App.proxy. LoadWithVO then loads the "Episode" scene, and its callback stores the parameters and
 * starts LoadAssets. LoadAssets frees old assets, loads the episode's assets one after another,
 * and finally calls Init to start the view. When the view ends, it calls Finish, which stops BGM,
 * runs onFinish and unloads the scene in additive mode.
 */
using System.Collections;
using UnityEngine;
using Core;
using System;
using Core.VO;

namespace Scenes.Episode
{
    public class EpisodeScene : BaseScene
    {
        [HideInInspector]
        public int episodeCode;

        [HideInInspector]
        public Action onFinish;

        SceneMode sceneMode;

        public EpisodeView View
        {
            get { return GetComponent<EpisodeView>(); }
        }

        public static void Load(int code, Action onFinish = null, SceneMode sceneMode = SceneMode.Additional)
        {
            App.layer.modal.ShowLoading(0.3f);
            App.layer.menu.HideMenuButton();

            App.proxy.episode.ShowEpisode(code)
                .Done((EpisodeResVO episodeResVO) =>
                {
                    // A failed request goes to ShowError instead of loading the scene.
                    LoadWithVO(episodeResVO, onFinish, sceneMode);
                })
                .Catch(ShowError);
        }

        static void LoadWithVO(EpisodeResVO vo, Action onFinish = null, SceneMode sceneMode = SceneMode.Additional)
        {
            LoadScene("Episode", baseScene =>
            {
                var scene = baseScene as EpisodeScene;
                scene.episodeCode = vo.episode.code;
                scene.sceneMode = sceneMode;
                scene.StartCoroutine(scene.LoadAssets(vo));
                // onFinish is set once StartCoroutine returns at LoadAssets' first yield, well
                // before the view can call Finish.
                scene.onFinish = onFinish;
            }, sceneMode);
        }

        IEnumerator LoadAssets(EpisodeResVO vo)
        {
            // 周回時によってメモリ上限を越えて落ちるのを防ぐため、Dispose
            sceneAssets.Dispose();
            yield return Resources.UnloadUnusedAssets();

            // iOSは非同期でもスレッドブロックしているので、なるべく順番に
            yield return sceneAssets.Load(vo.episode.BgAssetNames, typeof(GameObject));
            yield return sceneAssets.Load(vo.episode.ChipNames, typeof(GameObject));
            yield return sceneAssets.Load(vo.episode.ChipBodyNames, typeof(Sprite));
            yield return sceneAssets.Load(vo.episode.ChipClothingNames, typeof(Sprite));
            yield return sceneAssets.LoadAssetsFromBundle(AssetBundles.Paths.char_chip_icon, vo.episode.ChipIconNames, typeof(Sprite));

            if (vo.reward != null && vo.reward.content_type != RewardType.None)
            {
                yield return RewardVO.LoadAssets(sceneAssets, new System.Collections.Generic.List<RewardVO>() { vo.reward });
            }

            Init(vo);
        }

        void Init(EpisodeResVO vo)
        {
            View.Init(vo, sceneAssets, () => StartCoroutine(Finish()));

            // The overlay from Load stays up until every asset is loaded and the view is
            // initialised.
            App.layer.modal.HideLoading();

            View.Play();
        }

        public override void Dispose()
        {
            episodeCode = 0;
            onFinish = null;
            View.Dispose();
            base.Dispose();
        }

        IEnumerator Finish()
        {
            if (App.cri.bgm.IsPlaying)
            {
                App.cri.bgm.Stop();
            }

            if (this.onFinish != null) this.onFinish();
            App.layer.menu.ShowMenuButton(string.Empty);

            // In any other mode the scene stays loaded; only the callback and the menu button are
            // handled.
            if (sceneMode == SceneMode.Additional)
            {
                yield return Unload("Episode");
            }
        }
    }
}
