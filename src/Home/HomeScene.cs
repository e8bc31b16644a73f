/*
 * Runs the home screen. Load either sends the player to the tutorial or asks the server for home
 * data, after which LoadWithVO replaces all scenes with Home and calls LoadAssets.
 * LoadAssetsInternal loads prefabs, the title icon, event item icons, next-achievement rewards and
 * banner textures in sequence before calling Init. Init creates the sound source, and InitVO
 * builds the background, effect, navigator, buttons, banner carousel and event items. The vo,
 * bgPrefab and bannerTextures fields are filled during this path and read later by FadeIn, FadeOut
 * and click handlers, so they need loading to have finished. Button availability and alert badges
 * come from the player's story and notification flags through UpdateButtons, which runs again
 * after windows close or the next achievement changes.
 */
using System.Collections;
using Core;
using Core.VO;
using Scenes.Tutorial;
using Shared;
using Shared.Modal;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using Jalriren.Cri;
using System;

namespace Scenes.Home
{
    public class HomeScene : BaseScene
    {
        [SerializeField]
        PlayerInfoView playerInfo = null;

        [SerializeField]
        GameObject navi = null;

        [SerializeField]
        GameObject bg = null;

        [SerializeField]
        Transform particleLayer = null;

        [SerializeField]
        Button infoButton = null;

        [SerializeField]
        Button presentButton = null;

        [SerializeField]
        Button configButton = null;

        [SerializeField]
        Button catalogButton = null;

        [SerializeField]
        Button achievementButton = null;

        [SerializeField]
        Button loginBonusButton = null;

        [SerializeField]
        Button itemButton = null;

        [SerializeField]
        Button friendButton = null;

        [SerializeField]
        Button chatButton = null;

        [SerializeField]
        Button nextAchievementButton = null;

        [SerializeField]
        GameObject infoAlert = null;

        [SerializeField]
        GameObject presentAlert = null;

        [SerializeField]
        GameObject achievementAlert = null;

        [SerializeField]
        GameObject catalogAlert = null;

        [SerializeField]
        GameObject friendAlert = null;

        [SerializeField]
        GameObject chatAlert = null;

        [SerializeField]
        NextAchievementBalloon nextAchievementBalloon = null;

        [SerializeField]
        GameObject systemConfigWindowPrefab = null;

        [SerializeField]
        GameObject achievementWindowPrefab = null;

        [SerializeField]
        GameObject presentWindowPrefab = null;

        [SerializeField]
        GameObject loginBonusWindowPrefab = null;

        [SerializeField]
        LoginBonusReceiver loginBonusReceiver = null;

        [SerializeField]
        Button banner = null;

        [SerializeField]
        BannerView bannerView = null;

        [SerializeField]
        EventItemsView eventItemsView = null;

        CriAtomSource cri;

        HomeResVO vo;

        GameObject bgPrefab;

        Dictionary<string, Texture2D> bannerTextures;

        #region Load Scene
        public static void Load()
        {
            App.layer.modal.ShowLoading(1.4f);

            // Home is entered once the tutorial is finished or the tutorial stage is set in Home;
            // otherwise the tutorial scene loads instead.
            if (App.core.player.IsTutorialFinished || App.core.player.tutorial.isInHome)
            {
                // No HomeScene exists yet, so the request runs as a coroutine on the App instance,
                // with LoadWithVO on success and ShowError on failure.
                App.Instance.StartCoroutine(App.proxy.home.Home(LoadWithVO, ShowError));
            }
            else
            {
                TutorialScene.Load();
            }
        }

        public static void LoadWithVO(HomeResVO vo)
        {
            LoadScene("Home", (baseScene) =>
            {
                // The scene named Home must carry a HomeScene, since the "as" cast gives null
                // otherwise and the next call would fail.
                var homeScene = baseScene as HomeScene;
                homeScene.LoadAssets(vo);
            }, SceneMode.RemoveAllScenes);
        }

        public void LoadAssets(HomeResVO vo)
        {
            StartCoroutine(LoadAssetsInternal(vo, Init));
        }

        IEnumerator LoadAssetsInternal(HomeResVO vo, System.Action<HomeResVO> onFinish)
        {
            // A fresh map on each load, so textures from an earlier load are never reused.
            bannerTextures = new Dictionary<string, Texture2D>();

            // Each yield waits for its load, so these steps run one after another.
            yield return sceneAssets.Load(BuildPrefabAssetNames(vo));
            yield return sceneAssets.LoadAssetsFromBundle(AssetBundles.Paths.title_icon, BuildTitleIconAssetNames(), typeof(Sprite));
            yield return LoadEventItemAssetsInternal(vo.event_items);

            // Reward assets are loaded only when the player has a next achievement.
            if (!vo.player.next_achievement.IsNull())
            {
                yield return RewardVO.LoadAssets(sceneAssets, vo.player.next_achievement.rewards);
            }

            if (vo.banner.Any())
            {
                Action errorCallBack = null;
                foreach (BannerVO banner in vo.banner)
                {
                    Texture2D bannerTexture = null;
                    if (banner != null)
                    {
                        // Banners that share a file path download once; later ones reuse the
                        // stored entry.
                        if (bannerTextures.ContainsKey(banner.banner_file_path)) { continue; }
                        // The yield waits for the download, so one of the callbacks has set
                        // bannerTexture before it is added below.
                        yield return App.loader.GetTexture(banner.banner_file_path, (texture) =>
                        {
                            bannerTexture = texture;
                        }, (error) =>
                        {
                            // Errors are deferred: the failing path is stored with a null texture
                            // so the loop goes on. If several downloads fail, only the last one's
                            // error is kept and shown once after the loop, and onFinish still
                            // runs.
                            errorCallBack = () =>
                            {
                                ShowError(new Exception(error));
                            };
                            bannerTexture = null;
                        });
                        bannerTextures.Add(banner.banner_file_path, bannerTexture);
                    }
                }
                if(errorCallBack != null) { errorCallBack(); }
            }
            onFinish(vo);
        }

        /// <summary>
        /// These names must match the lookups InitVO makes later: navigator illustration, season
        /// background, and the effect only when the season has one.
        /// </summary>
        List<string> BuildPrefabAssetNames(HomeResVO vo)
        {
            var list = new List<string>();
            list.Add(vo.navi.illustration_path);
            list.Add(vo.season.bg_path);
            if (vo.season.HasEffect)
            {
                list.Add(vo.season.effect_path);
            }
            return list;
        }

        List<string> BuildTitleIconAssetNames()
        {
            return new List<string>() { App.core.player.title.icon_path };
        }

        /// <summary>
        /// Used during loading without a callback, and by UpdateEventItemInfo with ShowEventItems.
        /// An empty list skips the bundle load but still calls onFinish, which then hides every
        /// slot.
        /// </summary>
        IEnumerator LoadEventItemAssetsInternal(List<ItemVO> eventItems , System.Action<List<ItemVO>> onFinish = null)
        {
            if (eventItems.Any())
            {
                yield return sceneAssets.LoadAssetsFromBundle(AssetBundles.Paths.item_icon, BuildEventItemIconPaths(eventItems), typeof(Sprite));
            }
            if(onFinish != null)
            {
                onFinish(eventItems);
            }
        }

        List<string> BuildEventItemIconPaths(List<ItemVO> eventItems)
        {
            List<string> list = new List<string>();
            foreach (ItemVO itemVO in eventItems)
            {
                list.Add(itemVO.icon_path);
            }
            return list;
        }
        #endregion

        #region Inits
        public void Init(HomeResVO vo)
        {
            // The sound source is created once per scene object and reused on later Init calls. It
            // is set to the se_system sheet with no autoplay or looping, and it is shared with the
            // banner items.
            if (cri == null)
            {
                cri = base.gameObject.AddComponent<CriAtomSource>();
                cri.cueSheet = "se_system";
                cri.playOnStart = false;
                cri.loop = false;
            }
            SetCommonCamera();
            InitVO(vo);
        }
        
        void InitVO(HomeResVO vo)
        {
            CriUtil.GetCategoriesInfo();
            this.vo = vo;

            // Kept so FadeOut can play the background's animator.
            bgPrefab = bg.AddPrefab(sceneAssets.Find<GameObject>(vo.season.bg_path));
            if (vo.season.HasEffect)
            {
                // Existing effects are removed first, so a repeated Init does not stack them.
                particleLayer.gameObject.RemoveAll();
                var effectPrefab = sceneAssets.Find<GameObject>(vo.season.effect_path);
                var effect = Instantiate(effectPrefab);
                // Passing false makes the effect take the particle layer's local space instead of
                // keeping its world position.
                effect.transform.SetParent(particleLayer, false);
            }

            playerInfo.Init(() => { Scenes.Profile.ProfileScene.Load(App.core.player.id); });
            playerInfo.SetInfo(sceneAssets.Find<Sprite>(App.core.player.title.icon_path));
            infoButton.SetListener(OnClickInfoButton);
            presentButton.SetListener(OnClickPresentButton);
            configButton.SetListener(OnClickConfigButton);
            catalogButton.SetListener(Scenes.Catalog.CatalogScene.Load);
            achievementButton.SetListener(OnClickAchievementButton);
            friendButton.SetListener(Scenes.Friend.FriendScene.Load);
            itemButton.SetListener(Scenes.Item.ItemScene.Load);
            chatButton.SetListener(Scenes.Chat.ChatScene.Load);
            loginBonusButton.SetListener(OnClickLoginBonusButton);

            // UpdateButtons, called later in this method, sets this button again from the
            // achievement_button story flag, so that flag decides its final state.
            nextAchievementButton.SetInteractable(!vo.player.next_achievement.IsNull());
            nextAchievementButton.SetListener(OnClickNextAchievementButton);
            nextAchievementBalloon.Init(sceneAssets, UpdateNextAchievement);

            // Reads bannerTextures, which LoadAssetsInternal must have filled first.
            bannerView.Show(vo.banner, bannerTextures, cri);

            UpdateButtons();

            // Players still in the tutorial fade in at once. Finished players see the Home help
            // view on their first visit and fade in only after it closes.
            if (!App.core.player.IsTutorialFinished)
            {
                StartCoroutine(FadeIn());
            }
            else
            {
                if (!App.core.player.HasVisited(AppConst.SceneType.Home))
                {
                    App.layer.tutorial.ShowHelpView(AppConst.SceneType.Home, () =>
                    {
                        StartCoroutine(FadeIn());
                    });
                }
                else
                {
                    StartCoroutine(FadeIn());
                }
            }
            ShowNavi(vo.navi);
            eventItemsView.Init(sceneAssets);
            UpdateEventItemInfo(vo.event_items);
        }

        void UpdateEventItemInfo(List<ItemVO> eventItems)
        {
            // Runs the loader again so icons for a changed item list are loaded before the slots
            // refresh.
            StartCoroutine(LoadEventItemAssetsInternal(eventItems, eventItemsView.ShowEventItems));
        }

        public override void Dispose()
        {
            bgPrefab = null;

            // Disposing the banner view stops its rotation coroutine before the base disposal
            // runs.
            if (bannerView != null)
            {
                bannerView.Dispose();
                bannerView = null;
            }

            base.Dispose();
        }

        /// <summary>
        /// Interactable states follow the story flags and badges follow the notification flags;
        /// infoAlert is not touched here.
        /// </summary>
        void UpdateButtons()
        {
            playerInfo.Toggle(App.core.player.story.profile_button);
            infoButton.SetInteractable(App.core.player.story.info_button);
            presentButton.SetInteractable(App.core.player.story.present_button);
            configButton.SetInteractable(App.core.player.story.config_button);
            catalogButton.SetInteractable(App.core.player.story.catalog_button);
            achievementButton.SetInteractable(App.core.player.story.achievement_button);
            itemButton.SetInteractable(App.core.player.story.item_button);
            loginBonusButton.SetInteractable(App.core.player.story.login_bonus_button);
            friendButton.SetInteractable(App.core.player.story.friend_button);
            chatButton.SetInteractable(App.core.player.story.chat_button);
            nextAchievementButton.SetInteractable(App.core.player.story.achievement_button);
            presentAlert.SetActive(App.core.player.notification.present);
            achievementAlert.SetActive(App.core.player.notification.achievement);
            catalogAlert.SetActive(App.core.player.notification.catalog);
            friendAlert.SetActive(App.core.player.notification.friend_approval);
            chatAlert.SetActive(App.core.player.notification.unread_chat_group);
        }

        /// <summary>
        /// Called from FadeOut so the bottom-row buttons cannot start anything during the exit; the
        /// other buttons keep their state.
        /// </summary>
        void DeactivateBottomButtons()
        {
            itemButton.SetInteractable(false);
            loginBonusButton.SetInteractable(false);
            friendButton.SetInteractable(false);
            chatButton.SetInteractable(false);
            nextAchievementButton.SetInteractable(false);
        }
        #endregion

        #region Fade Animations

        public override IEnumerator FadeIn()
        {
            // The login bonus runs only when its button is unlocked. The loading overlay is hidden
            // first so the bonus window can be seen, and the fade waits until it finishes.
            if (App.core.player.story.login_bonus_button)
            {
                App.layer.modal.HideLoading();
                yield return loginBonusReceiver.ReceiveIfNeeded(sceneAssets);
            }
            App.layer.menu.ShowHomeMenu();
            App.layer.header.Show();
            if (App.core.player.story.achievement_button)
            {
                nextAchievementBalloon.Show(vo.player.next_achievement);
            }
            App.layer.background.Hide();

            yield return fader.FadeIn();

            if (App.core.player.game_alert.display)
            {
                // Shown after the fade completes; the flag is read from the player while the
                // message comes from the home response, and confirming just closes the window.
                App.layer.modal.OpenConfirmWindow("運営からのお知らせ", vo.game_alert.message, (window) => window.Close());
            }
        }

        public override IEnumerator FadeOut()
        {
            DeactivateBottomButtons();

            // Needs bgPrefab from InitVO; a background without an Animator skips the animation.
            var bgAnim = bgPrefab.GetComponent<Animator>();
            if (bgAnim != null)
            {
                bgAnim.Play("FadeOut");
            }

            App.layer.background.Show();
            yield return fader.FadeOut(true);
        }
        #endregion 

        void ShowNavi(NpcVO vo)
        {
            // The previous navigator is removed before the new illustration is added, so only one
            // is shown.
            navi.RemoveAll();
            GameObject _navi = navi.AddPrefab(sceneAssets.Find<GameObject>(vo.illustration_path));

            var illustrationView = _navi.AddComponent<IllustrationView>();
            illustrationView.Init();
            illustrationView.ShowHome(IllustrationView.FaceType.None);
            illustrationView.SetNpcVoice(vo.home_voices);
            illustrationView.SetActive(true);
        }

        public void OnClickInfoButton()
        {
            // The story flag is checked again here even though the button's interactable state
            // comes from the same flag.
            if (App.core.player.story.info_button)
            {
                App.OpenURL(Shared.Utils.URLUtil.GetInformation());
            }
        }

        void OnClickPresentButton()
        {
            App.layer.modal.ShowLoading(1.4f);

            // The character hides while the window is open; the close callback refreshes buttons
            // and plays CharShow.
            Animator animator = GetComponent<Animator>();
            animator.Play("CharHide");

            var presentWindow = BaseWindow.BuildFromPrefab<PresentWindow>(presentWindowPrefab);
            // Passing UpdateEventItemInfo lets the present window refresh the event item slots
            // after presents change them.
            presentWindow.Open(sceneAssets, () => { UpdateButtons() ;animator.Play("CharShow"); }, UpdateEventItemInfo);
        }

        void OnClickConfigButton()
        {
            App.layer.modal.ShowLoading(1.4f);

            Animator animator = GetComponent<Animator>();
            animator.Play("CharHide");

            var systemConfigWindow = BaseWindow.BuildFromPrefab<SystemConfigWindow>(systemConfigWindowPrefab);
            systemConfigWindow.Open(() => { animator.Play("CharShow"); });
        }

        void OnClickAchievementButton()
        {
            App.layer.modal.ShowLoading(1.4f);

            Animator animator = GetComponent<Animator>();
            animator.Play("CharHide");

            var achievementWindow = BaseWindow.BuildFromPrefab<AchievementWindow>(achievementWindowPrefab);
            // The achievement window reports a new next achievement through UpdateNextAchievement.
            achievementWindow.Open(sceneAssets, UpdateNextAchievement, () => { UpdateButtons() ;animator.Play("CharShow"); });
        }

        void OnClickLoginBonusButton()
        {
            App.layer.modal.ShowLoading(1.4f);

            var loginBonusWindow = BaseWindow.BuildFromPrefab<LoginBonusWindow>(loginBonusWindowPrefab);
            loginBonusWindow.Open(sceneAssets);
        }

        void OnClickNextAchievementButton()
        {
            nextAchievementBalloon.Toggle(vo.player.next_achievement);
        }

        /// <summary>
        /// Stores the new next achievement, sets the badge flag, and redraws. A null achievement
        /// clears the badge; a completed one sets it, and the UpdateButtons call then switches
        /// achievementAlert on.
        /// </summary>
        void UpdateNextAchievement(AchievementVO vo)
        {
            this.vo.player.next_achievement = vo;
            App.core.player.notification.achievement = vo != null && vo.completed;
            nextAchievementBalloon.UpdateData(vo);
            UpdateButtons();
        }
    }
}
