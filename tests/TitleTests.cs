/*
 * Launches the game into its title scene against the test server and checks sign-in and its reuse
 * across launches, the access point's error, expired and maintenance states, the terms gate, the
 * asset download and the scene routing after it, the transfer, link, info and cache-clear buttons,
 * and the WebGL path. Relaunch starts the app again over what was saved, so later steps see the
 * user, the terms agreement and the assets version stored by earlier ones. Debug.isDebugBuild and
 * Application.platform are set by the tests themselves to choose the branch under test.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AssetBundles;
using Core;
using Core.VO;
using Jalriren.Cri;
using Scenes.Title;
using Shared;
using Shared.Network.Auth;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class TitleTests : GameTest
    {
        [Fact]
        public void StartSignsInWithANewUserAndLaterLaunchesReuseIt()
        {
            Debug.isDebugBuild = true;
            Launch();

            // A debug build colours the version text with the asserted color; a release build
            // leaves it white.
            Assert.Equal(0xFFFF80FFu.ToColor(), Find<Text>("Title/version").color);
            // The API host is the GAME_SERVER_URL environment variable with api/ appended.
            Assert.Equal(System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") + "api/", ServerConfig.Instance.host);
            Assert.Equal(new[] { "title_icon", "item_icon", "char_chip_icon" }, AssetBundleManager.bundleNames);
            Assert.True(App.cri.bgm.IsPlaying);
            Assert.Contains("title", Field<List<string>>(App.cri, "cueSheets"));
            var userId = Credential.Instance.user_id;
            Assert.False(string.IsNullOrEmpty(userId));
            Assert.NotNull(Credential.Instance.session);
            Assert.True(Find<Animator>("Title").GetCurrentAnimatorStateInfo(0).IsName("Start"));
            Assert.False(Shown("modal/loading"));

            Debug.isDebugBuild = false;
            // A relaunch reuses the saved user instead of signing up again.
            Relaunch();
            Assert.Equal(Color.white, Find<Text>("Title/version").color);
            Assert.Equal(userId, Credential.Instance.user_id);

            // With a changed saved token, the next launch's sign-in fails with the error dialog
            // below.
            Credential.Instance.token = "refused";
            Credential.Instance.Save();
            Relaunch();
            Assert.Equal(new[] { "エラー: ユーザーが見つかりません" }, Dialogs());
            Debug.isDebugBuild = true;
        }

        [Fact]
        public void AccessPointErrorExpiredAndMaintenance()
        {
            server.ApStatus = "Error";
            server.ApMessage = "ただいま混み合っています";
            Launch();
            // An Error status stops sign-in at the dialog; once the server is back to Normal, yes
            // retries and a session is created.
            Assert.Equal(new[] { "エラー: ただいま混み合っています" }, Dialogs());
            Assert.Null(Credential.Instance.user_id);
            server.ApStatus = "Normal";
            Tap("yesButton");
            Assert.Empty(Dialogs());
            Assert.NotNull(Credential.Instance.session);

            server.ApStatus = "Expired";
            server.ApMessage = "新しいバージョンがあります";
            Relaunch();
            // Expired shows a version-up dialog whose yes opens the store page under
            // GAME_SERVER_URL.
            Assert.Equal(new[] { "バージョンアップ: 新しいバージョンがあります" }, Dialogs());
            Tap("yesButton");
            Assert.Equal(new[] { System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") + "web/store" }, EnginePlayer.openedUrls);

            server.ApStatus = "Maintenance";
            Relaunch();
            // Maintenance shows no dialog; the status is stored and the title music keeps playing.
            Assert.Empty(Dialogs());
            Assert.Equal(AccessPointVO.ApStatus.Maintenance, ServerConfig.Instance.apStatus);
            Assert.True(App.cri.bgm.IsPlaying);
        }

        [Fact]
        public void TermsGateStartTransferAndLinkUntilAgreed()
        {
            Launch();
            var terms = Find("termsDialogView");
            foreach (var button in new[] { "gameStartButton", "transfarButton", "linkButton" })
            {
                // Each of the three buttons reopens the terms dialog while terms are not agreed,
                // and the scene stays at Title.
                terms.SetActive(false);
                Tap(button);
                Assert.True(terms.activeSelf, button);
            }
            Assert.Equal("Title", SceneName());
            Tap("termsDialogView/modal");
            Assert.False(terms.activeSelf);
            terms.SetActive(true);
            Tap("termsDialogView/cancelButton");
            Assert.False(terms.activeSelf);

            terms.SetActive(true);
            Tap("termsButton");
            Assert.Equal(new[] { Shared.Utils.URLUtil.GetTerms() }, EnginePlayer.openedUrls);
            // Agreeing closes the dialog and sets the stored agreement, which survives a relaunch
            // so game start goes straight to Tutorial.
            Tap("agreeButton");
            Assert.False(terms.activeSelf);
            Assert.True(AgreeToTerms.Instance.agreeToTerms);

            Relaunch();
            Find("termsDialogView").SetActive(false);
            Tap("gameStartButton");
            Assert.Equal("Tutorial", SceneName());
        }

        [Fact]
        public void GameStartDownloadsANewAssetsVersionThenRoutesByStatus()
        {
            Launch();
            Tap("agreeButton");
            // The first start passes through Download and a second later reaches Tutorial, with
            // assets version 1 saved and the bundle files on disk.
            EnginePlayer.Tap("gameStartButton");
            Assert.Equal("Download", SceneName());
            Wait(1f);
            Assert.Equal("Tutorial", SceneName());
            Assert.Equal("1", AssetsVersion.Instance.version);
            Assert.True(File.Exists(Path.Combine(DataPath, "AssetBundles", "item_icon")));

            // A new server version downloads again; a relaunch with the version unchanged skips
            // Download.
            server.Data["assets_version"] = "2";
            Relaunch();
            EnginePlayer.Tap("gameStartButton");
            Assert.Equal("Download", SceneName());
            Wait(1f);
            Assert.Equal("2", AssetsVersion.Instance.version);
            Relaunch();
            EnginePlayer.Tap("gameStartButton");
            Assert.Equal("Tutorial", SceneName());

            // GoNextScene routes by player status: BATTLE opens Battle even during the tutorial,
            // with battle and dungeon entry filled in first, while NORMAL and DUNGEON_ENTRY stay
            // in Tutorial.
            var player = App.core.player;
            player.battle = new BattleVO();
            player.dungeon_entry = new DungeonEntryVO();
            player.status = PlayerVO.STATUS.BATTLE;
            TitleScene.GoNextScene();
            Wait(1f);
            Assert.Equal("Battle", SceneName());
            foreach (var status in new[] { PlayerVO.STATUS.NORMAL, PlayerVO.STATUS.DUNGEON_ENTRY })
            {
                player.status = status;
                TitleScene.GoNextScene();
                Wait(1f);
                Assert.Equal("Tutorial", SceneName());
            }

            // With no tutorial left, BATTLE_RESULT and DUNGEON_ENTRY open their own scenes.
            player.tutorial.tutorial_type = TutorialVO.TutorialType.None;
            foreach (var (status, scene) in new[] { (PlayerVO.STATUS.BATTLE_RESULT, "BattleResult"), (PlayerVO.STATUS.DUNGEON_ENTRY, "DungeonEntry") })
            {
                player.status = status;
                TitleScene.GoNextScene();
                Wait(1f);
                Assert.Equal(scene, SceneName());
            }
        }

        [Fact]
        public void GameStartStopsWithTheErrorWhenThePlayerCantBeRead()
        {
            Launch();
            Tap("agreeButton");
            // With the server disposed, reading the player fails; game start shows one error
            // dialog and stays on Title.
            server.Dispose();
            Tap("gameStartButton");

            Assert.Single(Dialogs());
            Assert.StartsWith("エラー: ", Dialogs()[0]);
            Assert.Equal("Title", SceneName());
        }

        [Fact]
        public void TransferAndLinkWindowsOpenOnceTermsAreAgreed()
        {
            Launch();
            Tap("agreeButton");
            Tap("transfarButton");
            var window = All<PlayerTransferWindow>().Single(w => w.transform.parent.name == "modal");
            Assert.True(Field<GameObject>(window, "transferView").activeSelf);
            Assert.False(Field<GameObject>(window, "linkView").activeSelf);
            Tap(window.name + "/closeButton");
            // Unity's overloaded == reports a destroyed object as null, so this checks that the
            // close button destroyed the window.
            Assert.True(window == null);

            Tap("linkButton");
            window = All<PlayerTransferWindow>().Single(w => w.transform.parent.name == "modal");
            Assert.True(Field<GameObject>(window, "linkView").activeSelf);
            Assert.False(Field<GameObject>(window, "transferView").activeSelf);
        }

        [Fact]
        public void InfoOpensTheInformationPage()
        {
            Launch();
            Tap("infoButton");
            Assert.Equal(new[] { Shared.Utils.URLUtil.GetInformation() }, EnginePlayer.openedUrls);
        }

        [Fact]
        public void CacheClearDeletesCriFilesAndBundlesOnYesOnly()
        {
            StartAsNewPlayer();
            Relaunch();
            var criFile = Path.Combine(CriJalrirenManager.FolderPath, "title.acb");
            var bundles = Path.Combine(DataPath, "AssetBundles");
            Assert.True(File.Exists(criFile));
            Assert.True(Directory.Exists(bundles));

            // No keeps the cache; yes deletes the title cue file and the AssetBundles folder and
            // confirms with a second dialog.
            Tap("cacheClearButton");
            Assert.Equal(new[] { "キャッシュクリア: キャッシュクリアします\nよろしいですか？" }, Dialogs());
            Tap("noButton");
            Assert.Empty(Dialogs());
            Assert.True(File.Exists(criFile));

            Tap("cacheClearButton");
            Tap("yesButton");
            Assert.Equal(new[] { "確認: キャッシュクリアしました。" }, Dialogs());
            Assert.False(File.Exists(criFile));
            Assert.False(Directory.Exists(bundles));
        }

        [Fact]
        public void WebGLSignsInAndGoesStraightOn()
        {
            StartAsNewPlayer();
            // Resets the engine and launches as WebGL, which signs in and goes straight on to
            // Tutorial's name input.
            EnginePlayer.Reset();
            Application.platform = RuntimePlatform.WebGLPlayer;
            Launch();

            Assert.Equal("Tutorial", SceneName());
            Assert.Equal("クリックして入力", TextAt("inputNameView/placeHolder"));
        }
    }
}
