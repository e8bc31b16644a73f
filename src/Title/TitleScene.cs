/*
 * Runs the title screen: it loads the Title scene, picks a login sequence by platform, and then
 * either goes straight into the game (WebGL) or wires the title buttons and plays the opening
 * animation (other platforms). Each login sequence shares one SPromise across its network steps,
 * and a rejection ends the coroutine after ShowError reports it. Until the player agrees to the
 * terms, the start, transfer and link buttons open the terms dialog instead of acting. GoNextScene
 * is the common exit and routes by the player's tutorial progress and status.
 */
using System;
using System.Collections;
using Jalriren.Cri;
using AssetBundles;
using Core;
using Core.VO;
using Shared;
using Shared.Modal;
using Shared.Network.Auth;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Scenes.Title
{
    public class TitleScene : BaseScene
    {
        [SerializeField] private Image gameStartImage;
        [SerializeField] private Text version;
        [SerializeField] private Button gameStartButton;
        [SerializeField] private Button infoButton;
        [SerializeField] private Button transfarButton;
        [SerializeField] private Button linkButton;
        [SerializeField] private Button cacheClearButton;
        [SerializeField] private PlayerTransferWindow playerTransferWindowPrefab;
        [SerializeField] private TermsDialogView termsDialogView;

        [HideInInspector] private bool showTerms;

        /// <summary>
        /// Shows the loading modal, replaces every open scene with Title and calls Init on the
        /// loaded instance, which hides the loading modal again.
        /// </summary>
        public static void Load()
        {
            App.layer.modal.ShowLoading();
            LoadScene("Title", baseScene =>
            {
                var scene = baseScene as TitleScene;
                scene.Init();
            }, SceneMode.RemoveAllScenes);
        }

        public void Init()
        {
            App.layer.modal.HideLoading();

            version.text = App.Instance.GetVersion();
            // Development builds show the version label in a different color from other builds.
            version.color = App.IsDevelopmentBuild ? 0xFFFF80FFu.ToColor() : 0xFFFFFFFFu.ToColor();

            termsDialogView.Init(OnClickAgreeToTermsButton);

            // WebGL never wires the title buttons and moves on as soon as login succeeds; other
            // platforms stay on the title screen until the start button is pressed.
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                StartCoroutine(LoginForWebGL());
            }
            else
            {
                StartCoroutine(LoginForMobile());
            }
        }

        /// <summary>
        /// Static, so it needs no scene instance; the error handler is attached before host setup,
        /// so a rejection from host setup or player loading shows an error and stops before
        /// GoNextScene.
        /// </summary>
        public static IEnumerator LoginForWebGL()
        {
            var promise = new SPromise();
            promise.Catch(ShowError);

            yield return App.Instance.SetHost(promise);

            yield return App.Instance.InitAssetBundle();

            yield return App.proxy.player.Init(promise);

            if (promise.isRejected) yield break;
            if (promise.isRejected) promise.Resolve();

            GoNextScene();
        }

        private IEnumerator LoginForMobile()
        {
            var promise = new SPromise();

            yield return App.Instance.SetHost(promise);

            // The access point status from SetHost is checked before asset bundles load: Error
            // opens a dialog whose OK reloads Title, Expired opens the store link, and both end
            // this coroutine.
            if (ServerConfig.Instance.apStatus == AccessPointVO.ApStatus.Error)
            {
                ShowTitleError("エラー", () => Load());
                yield break;
            }
            else if (ServerConfig.Instance.apStatus == AccessPointVO.ApStatus.Expired)
            {
                ShowTitleError("バージョンアップ", () => App.Instance.ShowStoreLink());
                yield break;
            }
            else if (ServerConfig.Instance.apStatus == AccessPointVO.ApStatus.Maintenance)
            {
            }

            yield return App.Instance.InitAssetBundle();

            App.cri.bgm.PlayTitle();

            // CreateUser runs before LoginUser so a first launch has an account to log into. A
            // refusal of either shows its error and stops the title here, as on WebGL.
            promise.Catch(ShowError);
            yield return App.Instance.CreateUser(promise);

            yield return App.Instance.LoginUser(promise);

            if (promise.isRejected) yield break;

            // The buttons get their handlers only after both account steps succeed.
            gameStartButton.SetListener(() => {
                if (showTerms)
                {
                    termsDialogView.Show();
                }
                else {
                    StartCoroutine(GameStartForMobile());
                }
            });
            infoButton.SetListener(() => App.OpenURL(Shared.Utils.URLUtil.GetInformation()));
            transfarButton.SetListener(OnTransferButtonClick);
            linkButton.SetListener(OnLinkButtonClick);
            // Clearing the cache asks first; both answers close the window and only yes runs
            // CacheClear.
            cacheClearButton.SetListener(() =>
            {
                App.layer.modal.OpenYesNoWindow("キャッシュクリア", "キャッシュクリアします\nよろしいですか？", w =>
                {
                    w.Close(null);
                    CacheClear();
                }, w =>
                {
                    w.Close(null);
                });
            });
            if (SavableSingleton<AgreeToTerms>.Instance.agreeToTerms)
            {
                showTerms = false;
            }
            else
            {
                showTerms = true;
            }

            yield return ShowTitle();
        }

        /// <summary>
        /// Transfer and link share one window prefab and differ only in the builder called; both
        /// are gated by showTerms.
        /// </summary>
        private void OnTransferButtonClick()
        {
            if (showTerms)
            {
                termsDialogView.Show();
            }else {
                var window = PlayerTransferWindow.BuildForTransfer(playerTransferWindowPrefab.gameObject);
                window.Open(null);
            }
        }

        private void OnLinkButtonClick()
        {
            if (showTerms)
            {
                termsDialogView.Show();
            }else {
                var window = PlayerTransferWindow.BuildForLink(playerTransferWindowPrefab.gameObject);
                window.Open(null);
            }
        }

        /// <summary>
        /// Clears the session flag and stores the agreement on AgreeToTerms.Instance before hiding
        /// the dialog.
        /// </summary>
        private void OnClickAgreeToTermsButton()
        {
            showTerms = false;
            AgreeToTerms.Instance.agreeToTerms = true;
            termsDialogView.Hide();
        }

        /// <summary>
        /// The CRI file deletion starts as a coroutine and is not awaited, so the confirmation
        /// opens without waiting for it; the Unity and asset bundle caches are cleared before that.
        /// </summary>
        private void CacheClear()
        {
            StartCoroutine(CriJalrirenManager.Instance.DeleteAllFiles());
            Caching.ClearCache();
            AssetBundleManager.DeleteAllCache();
            App.layer.modal.OpenConfirmWindow("確認", "キャッシュクリアしました。", w =>
            {
                w.Close(null);
            });
        }

        private IEnumerator ShowTitle()
        {
            //タイトルシーン
            var anim = GetComponent<Animator>();
            // Restarts the Start state from its beginning on layer 0; the one-frame yield lets the
            // Animator apply Play before WaitForAnimation checks it, and the modals are hidden
            // only once the animation ends.
            anim.Play("Start", 0, 0);
            yield return null;
            yield return new WaitForAnimation(anim);

            App.layer.modal.HideLoading();
            App.layer.modal.HideBlankModal();
        }

        private void ShowTitleError(string title, Action onFinish)
        {
            App.layer.modal.HideLoading();
            App.layer.modal.HideBlankModal();
            // Server settings are reset and the environment cleared before the dialog opens, so
            // the retry through Load begins from a cleared configuration.
            ServerConfig.Instance.Reset();
            ServerConfig.Instance.SetEnvironment(Core.VO.Environment.None);

            App.layer.modal.OpenConfirmWindow(title, ServerConfig.Instance.apMessage, w =>
            {
                w.Close(null);
                onFinish.Invoke();
            });
            return;
        }
        
        private IEnumerator GameStartForMobile()
        {
            var promise = new SPromise();

            promise.Catch(ShowError);

            yield return App.proxy.player.Init(promise);

            if (promise.isRejected) yield break;
            if (promise.isRejected) promise.Resolve();


            var assetsVersion = ServerConfig.Instance.assetsVersion;
            // When a download is needed the assets version is saved only in DownloadScene's
            // completion callback, so it is not recorded unless that callback runs; otherwise it
            // is saved at once.
            if (App.Instance.NeedToDownload(assetsVersion))
            {
                DownloadScene.Load(() =>
                {
                    App.Instance.SaveAssetsVersion(assetsVersion);
                    GoNextScene();
                });
            }
            else
            {
                App.Instance.SaveAssetsVersion(assetsVersion);
                GoNextScene();
            }
        }

        /// <summary>
        /// Example: tutorial unfinished with status NORMAL goes to the tutorial; tutorial
        /// unfinished but status BATTLE passes the first check and resumes the battle through the
        /// switch; finished and NORMAL goes Home.
        /// </summary>
        public static void GoNextScene()
        {
            if (!App.core.player.IsTutorialFinished &&
                App.core.player.status != Core.VO.PlayerVO.STATUS.BATTLE)
            {
                Scenes.Tutorial.TutorialScene.Load();
            }
            else
            {
                var player = App.core.player;

                switch (player.status)
                {
                    case Core.VO.PlayerVO.STATUS.NORMAL:
                        if (player.IsTutorialFinished)
                        {
                            Scenes.Home.HomeScene.Load();
                        }
                        else
                        {
                            Scenes.Tutorial.TutorialScene.Load();
                        }
                        break;
                    case Core.VO.PlayerVO.STATUS.BATTLE:
                        Scenes.Battle.BattleScene.Load(player.battle);
                        break;
                    case Core.VO.PlayerVO.STATUS.DUNGEON_ENTRY:
                        Scenes.DungeonEntry.DungeonEntryScene.LoadWithVO(player.dungeon_entry);
                        break;
                    case Core.VO.PlayerVO.STATUS.BATTLE_RESULT:
                        Scenes.BattleResult.BattleResultScene.Load();
                        break;
                    default:
                        // An unknown status only logs, so no scene change happens.
                        UnityEngine.Debug.LogError("unknown player.status:" + player.status);
                        break;
                }
            }
        }
    }
}
