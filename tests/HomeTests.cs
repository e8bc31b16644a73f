/*
 * Drives the home scene once home is reached and checks what it loads and how it reacts:
 * background, season effect, player info and navi, buttons gated by story flags, the banner
 * carousel and its failures, event items, the config, achievement and login bonus windows, and the
 * order of things as home fades in. Most tests edit server.Data before ReachHome so the scene
 * reads the changed values, and BackHome reloads home so later edits take effect. The last test
 * drives LoginBonusBoard directly from hand-made login bonus data.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Core;
using Core.VO;
using Scenes.Home;
using Shared.Modal;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class HomeTests : GameTest
    {
        HomeScene Scene
        {
            get { return Find<HomeScene>("Home"); }
        }

        [Fact]
        public void HomeLoadsItsDataAssetsBackgroundEffectPlayerAndNavi()
        {
            ReachHome();

            var assets = Scene.sceneAssets;
            Assert.NotNull(assets.Find<GameObject>("Home/Navi/1"));
            Assert.NotNull(assets.Find<Sprite>("title_icon_2"));
            // The background and the particle layer each hold one child made for the current
            // season, checked by object name.
            Assert.Equal("Home/Season/spring", Find("Home/bg").transform.GetChild(0).name);
            Assert.Equal("Home/Season/sakura(Clone)", Find("Home/particleLayer").transform.GetChild(0).name);
            Assert.Equal("ユウキ", TextAt("playerInfo/playerName"));
            Assert.Same(assets.Find<Sprite>("title_icon_2"), Find<Image>("playerInfo/titleIcon").sprite);
            var navi = Find("Home/navi").transform.GetChild(0).GetComponent<IllustrationView>();
            Assert.True(navi.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Home"));
            // Two taps on the navi's tap area leave its voice source on cue 12.
            Tap(EnginePlayer.PathOf(navi.gameObject) + "/tapArea");
            Tap(EnginePlayer.PathOf(navi.gameObject) + "/tapArea");
            Assert.Equal(12, Field<CriAtomSource>(navi, "voice").cueId);
        }

        [Fact]
        public void ButtonsFollowTheStoryFlagsAndOpenTheirScenes()
        {
            // With both story flags off, the chat and info buttons are disabled while the others
            // stay usable.
            server.Data["story"]["chat_button"] = false;
            server.Data["story"]["info_button"] = false;
            ReachHome();

            Assert.False(Find<Button>("Home/chatButton").interactable);
            Assert.False(Find<Button>("Home/infoButton").interactable);
            Assert.True(Find<Button>("Home/friendButton").interactable);
            Assert.True(Find("presentAlert").activeSelf);
            Assert.True(Find("achievementAlert").activeSelf);
            Assert.False(Find("chatAlert").activeSelf);
            // Calling the handler directly while the flag is off still opens no URL, so the
            // handler checks the flag itself rather than relying on the disabled button.
            Scene.OnClickInfoButton();
            Assert.Empty(EnginePlayer.openedUrls);

            foreach (var (button, scene) in new[] { ("catalogButton", "Catalog"), ("friendButton", "Friend"), ("itemButton", "Item"), ("playerInfo/button", "Profile") })
            {
                Tap(button);
                Assert.Equal(scene, SceneName());
                BackHome();
            }

            // The flags are turned on in the server data and read again by BackHome, after which
            // info opens the information page and chat opens the Chat scene.
            server.Data["story"]["info_button"] = true;
            server.Data["story"]["chat_button"] = true;
            BackHome();
            Tap("Home/infoButton");
            Assert.Equal(new[] { Shared.Utils.URLUtil.GetInformation() }, EnginePlayer.openedUrls);
            Tap("Home/chatButton");
            Assert.Equal("Chat", SceneName());
        }
    
        [Fact]
        public void BannersPageEveryFiveSecondsAndLeadWhereTheirTypeSays()
        {
            ReachHome();
            var view = Find<BannerView>("bannerView");
            // Page and toggle objects are named pageBase, pageBase_1 up to pageBase_5, and
            // likewise toggleBase.
            var pages = Enumerable.Range(0, 6).Select(i => Find<BannerItem>("bannerView/content/pageBase" + (i == 0 ? "" : "_" + i))).ToList();
            var toggles = Enumerable.Range(0, 6).Select(i => Find<Toggle>("bannerView/toggleContent/toggleBase" + (i == 0 ? "" : "_" + i))).ToList();
            Assert.All(pages, page => Assert.Equal(600, page.GetComponent<Image>().sprite.texture.width));
            // Every banner texture is 600 wide, and pages 3 and 4 share one texture object.
            Assert.Same(pages[3].GetComponent<Image>().sprite.texture, pages[4].GetComponent<Image>().sprite.texture);
            Assert.Same(Field<Sprite>(view, "toggleOn"), toggles[0].gameObject.FindDeep<Image>("Image").sprite);
            Assert.Same(Field<Sprite>(view, "toggleOff"), toggles[1].gameObject.FindDeep<Image>("Image").sprite);

            // Pages turn every five seconds: after 5 s toggle 1 is on, and after 30 s in all, six
            // pages at five seconds each, the carousel is back on page 0.
            Wait(5f);
            Assert.Equal(new[] { false, true }, toggles.Take(2).Select(t => t.isOn));
            Assert.Same(Field<Sprite>(view, "toggleOn"), toggles[1].gameObject.FindDeep<Image>("Image").sprite);
            Wait(25f);
            Assert.True(toggles[0].isOn);

            // Pages 2 to 4 lead to Gacha, Shop and Shop; page 5 plays cue 1 and opens the
            // information URL with /news1 appended.
            var targets = new[] { "Gacha", "Shop", "Shop" };
            for (var i = 0; i < targets.Length; i++)
            {
                Tap("bannerView/content/pageBase_" + (i + 2));
                Assert.Equal(targets[i], SceneName());
                BackHome();
            }
            Tap("bannerView/content/pageBase_5");
            Assert.Equal(1, Field<CriAtomSource>(Scene, "cri").cueId);
            Assert.Equal(new[] { Shared.Utils.URLUtil.GetInformation() + "/news1" }, EnginePlayer.openedUrls);

            view = Find<BannerView>("bannerView");
            var banners = new[] { "a", "b", "c" }.Select(path => new BannerVO { banner_file_path = path }).ToList();
            // Three banners but textures for only a and b; after 10.5 s, two five-second turns,
            // toggle 0 is on again, which holds only if two pages were built, so the banner
            // without a texture entry is expected to be left out.
            view.Show(banners, new Dictionary<string, Texture2D> { { "a", null }, { "b", null } }, null);
            Wait(10.5f);
            Assert.True(Field<List<Toggle>>(view, "toggles")[0].isOn);
        }

        [Fact]
        public void AFailedBannerIsBlankAndUnclickableAndItsErrorShowsAfterAll()
        {
            var banners = server.Data["home"]["banner"].AsArray();
            // Puts a banner whose image path cannot load at the front; its page stays blank, the
            // others load, and exactly one error dialog names the path.
            banners.Insert(0, JsonNode.Parse("{\"banner_file_path\":\"images/missing.png\",\"load_scene_type\":4,\"load_scene_code_or_path\":\"\"}"));
            ReachHome(false);

            var failed = Find<BannerItem>("bannerView/content/pageBase");
            Assert.Null(failed.GetComponent<Image>().sprite);
            Assert.NotNull(Find<BannerItem>("bannerView/content/pageBase_1").GetComponent<Image>().sprite);
            Assert.Single(Dialogs());
            Assert.Contains("images/missing.png", Dialogs()[0]);
            // The error dialog and then the login bonus are dismissed before the blank banner is
            // tapped, which leaves the scene at Home.
            Tap("yesButton");
            Tap("loginBonusReceiver/tapArea");
            Tap("bannerView/content/pageBase");
            Assert.Equal("Home", SceneName());
        }

        [Fact]
        public void EventItemsFillTheirSlotsAndRefreshAfterPresentsAreReceived()
        {
            ReachHome();
            var slots = Field<List<EventItemView>>(Find<EventItemsView>("eventItemsView"), "eventItemViews");
            Assert.Equal(new[] { true, false, false }, slots.Take(3).Select(s => s.gameObject.activeSelf));
            Assert.Equal("3", Field<Text>(slots[0], "num").text);

            Tap("presentButton");
            Assert.Equal("2", TextAt("presentWindowPrefab/count"));
            // Receiving the two presents fills the slots with 9 and 1 and puts the item_2 icon in
            // slot 1; the present alert clears only once the window closes.
            Tap("presentWindowPrefab/receiveButton");
            Assert.Equal(new[] { true, true, false }, slots.Take(3).Select(s => s.gameObject.activeSelf));
            Assert.Equal(new[] { "9", "1" }, slots.Take(2).Select(s => Field<Text>(s, "num").text));
            Assert.Same(Scene.sceneAssets.Find<Sprite>("item_2"), Field<Image>(slots[1], "icon").sprite);
            Assert.True(Find("presentAlert").activeSelf);
            Tap("presentWindowPrefab/closeButton");
            Assert.False(Find("presentAlert").activeSelf);
            Assert.True(Find<Animator>("Home").GetCurrentAnimatorStateInfo(0).IsName("CharShow"));
        }

        [Fact]
        public void ConfigAchievementAndLoginBonusWindows()
        {
            ReachHome();
            Tap("configButton");
            // Opening config moves the home animator to CharHide, and closing the window returns
            // it to CharShow.
            Assert.True(Find<Animator>("Home").GetCurrentAnimatorStateInfo(0).IsName("CharHide"));
            Assert.Single(All<SystemConfigWindow>(), w => w.transform.parent.name == "modal");
            Tap("systemConfigWindowPrefab/closeButton");
            Assert.True(Find<Animator>("Home").GetCurrentAnimatorStateInfo(0).IsName("CharShow"));

            Tap("achievementButton");
            Assert.Equal("チュートリアルをクリアする", TextAt("achievementWindowPrefab/description"));
            // Receiving moves on to achievement code 2, updates the window, the balloon and the
            // player, disables receive and clears the alert.
            Tap("achievementWindowPrefab/receiveButton");
            Assert.Equal("ダンジョンを3回クリアする", TextAt("achievementWindowPrefab/description"));
            Assert.False(Find<Button>("achievementWindowPrefab/receiveButton").interactable);
            Assert.Equal("ダンジョンを3回クリアする", TextAt("nextAchievementBalloon/description"));
            Assert.Equal(2, App.core.player.next_achievement.code);
            Assert.False(Find("achievementAlert").activeSelf);
            Tap("achievementWindowPrefab/closeButton");

            Tap("loginBonusButton");
            // Only active boards under the login bonus window count; the window shows one, with
            // its higher title and content.
            var boards = All<LoginBonusBoard>().Where(b => b.gameObject.activeInHierarchy && b.transform.parent.name.StartsWith("loginBonusWindowPrefab")).ToList();
            Assert.Single(boards);
            Assert.True(Field<Image>(boards[0], "_higherTitle").gameObject.activeSelf);
            Assert.True(Field<GameObject>(boards[0], "_content").activeSelf);
            Assert.False(Shown("modal/loading"));
        }

        [Fact]
        public void FadeInShowsTheBonusThenMenusBalloonAndAlertAndLeavingLocksTheButtons()
        {
            server.Data["game_alert"]["display"] = true;
            ReachHome(false);

            // ReachHome(false) keeps the login bonus receiver up: the menu stays hidden and the
            // game alert dialog is held back until the bonus is tapped away.
            Assert.False(Find("homeMenu").activeSelf);
            var board = Find<LoginBonusBoard>("loginBonusReceiver/board");
            Assert.True(Shown("loginBonusReceiver/board/_content"));
            // The cell GetCellReceivedNow returns already shows its stamp once home has faded in.
            Assert.True(Field<GameObject>(board.GetCellReceivedNow(), "stamp").activeSelf);
            Assert.Empty(Dialogs());

            Tap("loginBonusReceiver/tapArea");
            Assert.False(Shown("loginBonusReceiver"));
            Assert.True(Find("homeMenu").activeSelf);
            Assert.True(Find("layerManager/header").activeSelf);
            Assert.False(Find("layerManager/background").activeSelf);
            Assert.True(Find("nextAchievementBalloon/balloon").activeSelf);
            // After the tap the menu, header, achievement balloon and game alert dialog appear,
            // and the layer background is hidden.
            Assert.Equal(new[] { "運営からのお知らせ: 本日15時からメンテナンスを行います。" }, Dialogs());
            Tap("yesButton");
            Tap("nextAchievementButton");
            Assert.False(Find("nextAchievementBalloon/balloon").activeSelf);

            // Coming home again shows neither the tutorial nor the login bonus.
            BackHome();
            Assert.False(Shown("layerManager/tutorial"));
            Assert.False(Shown("loginBonusReceiver"));
            // While a scene change started by EnginePlayer.Tap is under way, the other buttons are
            // locked and the background is up.
            EnginePlayer.Tap("friendButton");
            Assert.False(Find<Button>("itemButton").interactable);
            Assert.False(Find<Button>("chatButton").interactable);
            Assert.True(Find("layerManager/background").activeSelf);
        }

        [Fact]
        public void ALoginBonusBoardLoadsEveryBoardInOneBatchAndStampsTheDaysBefore()
        {
            Launch();
            LoginBonusVO Board(string path, int days, bool now) => new LoginBonusVO
            {
                board_path = path, title_path = "title", days = days, received_now = now,
                rewards = Enumerable.Range(1, 4).Select(i => new RewardVO { icon_path = "item_" + i }).ToList(),
            };
            var assets = new SceneAssets();
            var board = Make<LoginBonusBoard>();
            // Loads the sprites of both boards into one SceneAssets: the board and title images
            // and every reward icon.
            board.StartCoroutine(LoginBonusBoard.LoadAssets(new List<LoginBonusVO> { Board("board_a", 2, true), Board("board_b", 1, false) }, assets));
            Assert.All(new[] { "board_a", "board_b", "title", "item_4" }, p => Assert.NotNull(assets.Find<Sprite>(p)));

            board.Init(Board("board_a", 2, true), assets);
            var cells = Field<LoginBonusRewardList>(board, "_rewardList").GetComponentsInChildrenOf<LoginBonusRewardCell>().Where(c => c.gameObject.activeSelf).ToList();
            Assert.Equal(4, cells.Count);
            // With days 2 the received-now cell is index 1, days minus one, and right after Init
            // only the cell before it carries a stamp.
            Assert.Same(cells[1], board.GetCellReceivedNow());
            Assert.Equal(new[] { true, false, false }, cells.Take(3).Select(c => Field<GameObject>(c, "stamp").activeSelf));
            // ShowLowerTitle switches from the higher title image to the lower one.
            board.ShowLowerTitle();
            Assert.Equal(new[] { false, true }, new[] { "_higherTitle", "_lowerTitle" }.Select(f => Field<Image>(board, f).gameObject.activeSelf));

            board.Init(Board("board_b", 1, false), assets);
            // A board whose reward was not received now has no such cell.
            Assert.Null(board.GetCellReceivedNow());
        }
    }
}
