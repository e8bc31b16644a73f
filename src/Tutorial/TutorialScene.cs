/*
 * Guides a new player through registration and then the tutorial steps, choosing where to start
 * from register_status when the scene loads. A fresh player enters a name, picks a title and
 * confirms, which creates the player and starts polling until the server reports FINISH.
 * PlayTutorial then asks the server for the current step and hands off to a story, a battle or
 * Home; stories return through OnFinishStory, which repeats PlayTutorial until the tutorial is
 * finished. The three input views share sceneAssets, which must already hold the title icons when
 * they are initialized.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AppsFlyerSDK;
using AssetBundles;
using Scenes.Story;
using Scenes.Home;
using Scenes.DungeonEntry;
using Scenes.Battle;
using Core.VO;
using Shared;
using UnityEngine;
using TutorialVO = Core.VO.TutorialVO;
using UnityEngine.UI;
using Core;
using Core.Utils;
using Jalriren.Cri;

namespace Scenes.Tutorial
{
    public class TutorialScene : BaseScene
    {
        [SerializeField] private TutorialInputNameView inputNameView;
        [SerializeField] private TutorialTitleSelectView titleSelectView;
        [SerializeField] private TutorialInputNameConfirmView inputNameConfirmView;
        [SerializeField] private Button linkButton;
        [SerializeField] private GameObject playerTransferWindowPrefab;


        /// <summary>
        /// Holds the name accepted by OnInputName until the confirm view is shown with it.
        /// </summary>
        private string playerName = string.Empty;

        public static void Load()
        {
            LoadWithVO();
        }

        public static void LoadWithVO()
        {
            LoadScene("Tutorial", baseScene =>
            {
                var scene = baseScene as TutorialScene;
                scene.Init();
            }, SceneMode.RemoveAllScenes);

        }

        public void Init()
        {
            SetCommonCamera();
            var status = App.core.player.register_status;
            // Example: NONE starts at name entry; PROGRESS means creation was already sent, so
            // only polling remains; FINISH goes straight to the current tutorial step.
            switch (status)
            {
                case PlayerVO.REGISTER_STATUS.NONE:
                    // Only a fresh player gets the volume set here, before the name entry BGM
                    // starts.
                    CriUtil.SetVolume(0.5f, 0.5f, 0.5f, 0.5f);

                    App.cri.bgm.CueSheetPlay("name_entry01");
                    App.cri.bgm.UnloadLastCueSheet();
                    ShowInputNameView();
                    break;
                case PlayerVO.REGISTER_STATUS.PROGRESS:
                    App.cri.bgm.CueSheetPlay("name_entry01");
                    App.cri.bgm.UnloadLastCueSheet();
                    StartCoroutine(PlayProgress());
                    break;
                case PlayerVO.REGISTER_STATUS.FINISH:
                    PlayTutorial();
                    break;
                case PlayerVO.REGISTER_STATUS.ERROR:
                    PlayError();
                    break;
                default:
                    UnityEngine.Debug.LogError("unknown player.register_status:" + status);
                    break;
            }
        }

        /// <summary>
        /// The views are initialized only after the title icons are loaded from the bundle, because
        /// the title select and confirm views look up sprites in sceneAssets by icon_path.
        /// </summary>
        private void ShowInputNameView()
        {
            App.proxy.player.InitialTitles()
            .Done(vo =>
            {
                StartCoroutine(sceneAssets.LoadAssetsFromBundle(
                    Paths.title_icon,
                    vo.titles.Select(title => title.icon_path).ToList(),
                    typeof(Sprite),
                    _ =>
                    {
                        linkButton.SetActive(true);
                        linkButton.SetListener(OpenPlayerLinkWindow);

                        inputNameView.Init(OnInputName);
                        titleSelectView.Init(OnSelectTitle, vo.titles, sceneAssets);
                        inputNameConfirmView.Init(OnInputNameConfirm, sceneAssets);
                        PlayInputName();
                    }));
            })
            .Catch(ShowError);
        }

        private void PlayInputName()
        {
            inputNameView.Show();
            App.layer.modal.HideLoading();
            App.layer.modal.HideBlankModal();
        }

        private void OpenPlayerLinkWindow()
        {
            var window = PlayerTransferWindow.BuildForLink(playerTransferWindowPrefab);
            window.Open(null);
        }

        /// <summary>
        /// Polls player data every 0.5 seconds until registration is FINISH; a rejected request
        /// ends the loop after its error is shown, and an ERROR status ends it as Init does.
        /// </summary>
        IEnumerator PlayProgress()
        {
            App.layer.modal.ShowLoading();
            while (true)
            {
                var promise = new SPromise();
                promise.Catch(ShowError);

                yield return App.proxy.player.Init(promise);

                if (promise.isRejected) yield break;

                if (App.core.player.register_status == PlayerVO.REGISTER_STATUS.ERROR)
                {
                    App.layer.modal.HideLoading();
                    PlayError();
                    yield break;
                }

                if (App.core.player.register_status == PlayerVO.REGISTER_STATUS.FINISH)
                {

                    // Creation is tracked only when polling sees FINISH; a scene that already
                    // starts at FINISH goes through Init to PlayTutorial without tracking it.
                    AppsFlyerManager.trackCreatedPlayer();

                    break;
                }
                yield return new WaitForSeconds(0.5f);
            }

            App.layer.modal.HideLoading();
            PlayTutorial();
        }

        private void PlayTutorial()
        {
            App.proxy.player.CurrentTutorial()
            .Done(vo =>
            {
                // The step is stored on the player before branching, because the Battle branch
                // reads graphic_paths back from it.
                App.core.player.tutorial = vo;
                switch (vo.tutorial_type)
                {
                    case TutorialVO.TutorialType.Story:

                        AppsFlyerManager.trackTutorial(vo.story_code);

                        // OnFinishStory either goes Home or asks for the next step, so consecutive
                        // story steps chain through here.
                        Scenes.Episode.EpisodeScene.Load(vo.story_code, OnFinishStory);
                        break;
                    case TutorialVO.TutorialType.Battle:

                        App.layer.modal.HideLoading();
                        App.layer.modal.HideBlankModal();

                        // A battle step with graphics shows the tutorial view before the battle,
                        // and one without them starts at once; both pass two empty lists.
                        if (App.core.player.tutorial.graphic_paths.Count() > 0)
                        {
                            ShowTutorialView(() =>
                            {
                                BattleScene.LoadAndStartBattle(vo.dungeon_code,
                                 new List<int>(), new List<int>());
                            });
                        }else {
                            BattleScene.LoadAndStartBattle(vo.dungeon_code,
                            new List<int>(), new List<int>());
                        }
                        break;
                    case TutorialVO.TutorialType.Function:

                        HomeScene.Load();
                        break;
                    default:
                        HomeScene.Load();
                        break;
                }
            })
            .Catch(ShowError);
        }

        private void PlayError()
        {
        }

        private void OnFinishStory()
        {
            if (App.core.player.IsTutorialFinished)
            {
                HomeScene.Load();
            }
            else
            {
                PlayTutorial();
            }
        }

        private void OnInputName(string playerName)
        {
            // Accepts 2 to 8 characters: a 1-character name shows the error, while an 8-character
            // name is stored and opens title select; Length counts UTF-16 units, so a character
            // outside the BMP counts as two.
            if (playerName.Length > 1 && playerName.Length < 9)
            {
                this.playerName = playerName;
                titleSelectView.Show();
            }
            else
            {
                ShowError(new Exception("2文字以上8文字以下で入力してください"));
            }
        }

        private void OnSelectTitle(TitleVO titleVO)
        {
            inputNameConfirmView.Show(playerName, titleVO);
        }

        /// <summary>
        /// On success the link button and all three views are hidden and polling starts; on failure
        /// ShowError reports it and the views stay up for another try.
        /// </summary>
        private void OnInputNameConfirm(string playerName, int titleCode)
        {
            StartCoroutine(App.proxy.player.Create(playerName, titleCode, () =>
            {

                linkButton.SetActive(false);
                inputNameView.Hide();
                titleSelectView.Hide();
                inputNameConfirmView.Hide();

                StartCoroutine(PlayProgress());
            }, ShowError));
        }
    }
}
