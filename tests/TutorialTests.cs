/*
 * Drives the tutorial end to end through the GameTest harness. A fresh player lands on the
 * Tutorial scene, enters a name, picks a title and confirms. The client then polls the stubbed
 * server until registration settles and moves on to whatever scene the first tutorial step calls
 * for. Tests steer the outcome by editing the fake server's Data and users before or during the
 * flow. Server data must be set before StartAsNewPlayer so that the first fetch already sees it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Core;
using Core.VO;
using Jalriren.Cri;
using Scenes.Profile;
using Scenes.Tutorial;
using Shared;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class TutorialTests : GameTest
    {
        /// <summary>
        /// Looked up again on every access, so after a Relaunch it returns the live Tutorial scene
        /// rather than a stale one.
        /// </summary>
        TutorialScene Scene
        {
            get { return Find<TutorialScene>("Tutorial"); }
        }

        [Fact]
        public void NameEntryPlaysItsMusicLoadsTheTitlesAndOffersTheLink()
        {
            StartAsNewPlayer();

            Assert.Equal("Tutorial", SceneName());
            // The BGM category must already be at half volume when name entry opens.
            Assert.Equal(0.5f, CriUtil.GetCategoriesInfo()["BGM"]);
            Assert.Contains("name_entry01", Field<List<string>>(App.cri, "cueSheets"));
            // Only the name entry cue sheet is loaded at this point; the title sheet must not be.
            Assert.DoesNotContain("title", Field<List<string>>(App.cri, "cueSheets"));
            Assert.All(new[] { "title_icon_1", "title_icon_2", "title_icon_3" }, icon => Assert.NotNull(Scene.sceneAssets.Find<Sprite>(icon)));
            Assert.Equal("タップして入力", TextAt("inputNameView/placeHolder"));
            // Nine characters are typed and the field keeps the first eight, so the field itself
            // caps input at the name check's upper limit.
            Type("textField", "あいうえおかきくけ");
            Assert.Equal("あいうえおかきく", Find<WebGLNativeInputField>("textField").text);
            Assert.False(Shown("modal/loading"));

            Tap("Tutorial/linkButton");
            var window = All<PlayerTransferWindow>().Single(w => w.transform.parent.name == "modal");
            Assert.True(Field<GameObject>(window, "linkView").activeSelf);
        }

        [Fact]
        public void ANameOfTwoToEightCharactersGoesOnToTitleSelect()
        {
            StartAsNewPlayer();
            var titleSelect = Find("titleSelectView");
            // Hiding title select first lets each later check tell whether the decide button
            // opened it.
            titleSelect.SetActive(false);

            Type("textField", "A");
            Tap("inputNameView/decideButton");
            Assert.Equal(new[] { "エラー: 2文字以上8文字以下で入力してください" }, Dialogs());
            Assert.False(titleSelect.activeSelf);
            Tap("yesButton");
            // Calling OnInputName directly with nine characters gets past the field's cap and
            // tests the upper bound. The earlier dialog was closed by yesButton, so exactly one
            // dialog open means the long name was rejected too.
            Call(Scene, "OnInputName", "123456789");
            Assert.Single(Dialogs());
            Assert.False(titleSelect.activeSelf);

            // Two characters is the smallest length accepted, so title select opens.
            Type("textField", "AB");
            Tap("inputNameView/decideButton");
            Assert.True(titleSelect.activeSelf);
        }

        [Fact]
        public void TitleSelectFocusesOneCellAndBackHidesIt()
        {
            StartAsNewPlayer();
            var cells = Field<System.Collections.Generic.List<TitleListCellView>>(Find<TutorialTitleSelectView>("titleSelectView"), "titleCells");
            // Three cells are active and the fourth exists but stays inactive.
            Assert.Equal(new[] { true, true, true, false }, cells.Take(4).Select(c => c.gameObject.activeSelf));
            // The second cell carries title code 2, which the confirm test later finds on the
            // registered player.
            Assert.Equal(2, cells[1].vo.code);
            Assert.False(Find<Button>("titleSelectView/decideButton").interactable);

            Tap("titleCells/1/button");
            Assert.True(Find<Button>("titleSelectView/decideButton").interactable);
            Tap("titleCells/2/button");
            // Tapping the third cell after the second moves focus, so only one cell is ever
            // focused.
            Assert.Equal(new[] { false, false, true }, cells.Take(3).Select(c => Field<GameObject>(c, "focus").activeSelf));

            Tap("titleSelectView/backButton");
            Assert.False(Find("titleSelectView").activeSelf);
        }

        [Fact]
        public void ConfirmCreatesThePlayerPollsUntilRegisteredThenPlaysTheTutorial()
        {
            StartAsNewPlayer();
            Type("textField", "ユウキ");
            Tap("inputNameView/decideButton");
            Tap("titleCells/1/button");
            Tap("titleSelectView/decideButton");
            Assert.Equal("ユウキ", TextAt("inputNameConfirmView/inputName"));
            Assert.Same(Scene.sceneAssets.Find<Sprite>("title_icon_2"), Find<Image>("inputNameConfirmView/selectedTitle").sprite);
            Tap("inputNameConfirmView/cancelButton");
            Assert.False(Find("inputNameConfirmView").activeSelf);
            // Cancel clears the confirm view's name text as well as hiding the view.
            Assert.Equal(string.Empty, TextAt("inputNameConfirmView/inputName"));

            Tap("titleSelectView/decideButton");
            EnginePlayer.Tap("inputNameConfirmView/decideButton");
            Assert.Equal(PlayerVO.REGISTER_STATUS.PROGRESS, App.core.player.register_status);
            // While registration is in progress, every input view and the link button are hidden.
            Assert.Equal(new[] { false, false, false, false }, new[] { "inputNameView", "titleSelectView", "inputNameConfirmView", "Tutorial/linkButton" }.Select(p => Find(p).activeSelf));
            // Status is still PROGRESS after 0.4 seconds and FINISH by 0.6, so the client picks up
            // the server's result only after the first wait.
            Wait(0.4f);
            Assert.Equal(PlayerVO.REGISTER_STATUS.PROGRESS, App.core.player.register_status);
            Wait(0.2f);
            Assert.Equal(PlayerVO.REGISTER_STATUS.FINISH, App.core.player.register_status);
            Assert.Equal("ユウキ", App.core.player.name);
            Assert.Equal(2, App.core.player.title.code);
            // After registration, the first stock step (Story) moves the game to the Episode
            // scene.
            Wait(1f);
            Assert.Equal("Episode", SceneName());
            Assert.Equal(TutorialVO.TutorialType.Story, App.core.player.tutorial.tutorial_type);
        }

        [Fact]
        public void ARegistrationThatEndsInErrorStopsThePolling()
        {
            StartAsNewPlayer();
            Type("textField", "ユウキ");
            Tap("inputNameView/decideButton");
            Tap("titleCells/1/button");
            Tap("titleSelectView/decideButton");
            EnginePlayer.Tap("inputNameConfirmView/decideButton");
            // Every stored user's Register field is set to 3. The asserts show that the client
            // then ends in ERROR, hides the loading modal and stays on Tutorial.
            foreach (var player in Field<System.Collections.IDictionary>(server, "users").Values) player.GetType().GetField("Register").SetValue(player, 3);
            Wait(1f);
            Assert.Equal(PlayerVO.REGISTER_STATUS.ERROR, App.core.player.register_status);
            Assert.False(Shown("modal/loading"));
            Assert.Equal("Tutorial", SceneName());
        }

        [Fact]
        public void ARegistrationInProgressResumesAndTheStockTutorialEndsWithItsStory()
        {
            StartAsNewPlayer();
            // Posting player/create directly leaves a registration pending without going through
            // the name screens. After Relaunch, the start button resumes it and goes straight to
            // the story.
            App.proxy.Post<PlayerVO>("player/create", "name", "ミナ", "title_code", 1);
            Relaunch();
            Tap("gameStartButton");
            Assert.Equal("Episode", SceneName());
            Assert.Equal(PlayerVO.REGISTER_STATUS.FINISH, App.core.player.register_status);
            // On this resumed path the placeholder is never filled, unlike the fresh start, which
            // shows the tap prompt.
            Assert.Equal(string.Empty, TextAt("inputNameView/placeHolder"));

            // Skipping the story and dismissing the reward finishes the tutorial and lands on
            // Home.
            Tap("skipButton");
            Tap("skipDialog/skipButton");
            Tap("rewardView");
            Assert.Equal("Home", SceneName());
            Assert.True(App.core.player.IsTutorialFinished);
            Tap("layerManager/tutorial/nextButton");
            // A dungeon entry posted before relaunching makes the next start resume in
            // DungeonEntry.
            App.proxy.Post<DungeonEntryVO>("dungeon/entry", "dungeon_code", 101);
            Relaunch();
            Tap("gameStartButton");
            Assert.Equal("DungeonEntry", SceneName());
        }

        [Fact]
        public void AFunctionStepTakesPlaceOnHomeWithoutTheHelp()
        {
            // The single step is of type 3 with no guide graphics, so the player stays on Home
            // with isInHome set and no guide layer.
            server.Data["tutorial_steps"] = JsonNode.Parse("[{\"tutorial_type\":3,\"story_code\":0,\"dungeon_code\":0,\"graphic_paths\":[]}]");
            StartAsNewPlayer();
            Register();
            Assert.Equal("Home", SceneName());
            Assert.True(App.core.player.tutorial.isInHome);
            Assert.False(Shown("layerManager/tutorial"));
        }

        [Fact]
        public void ABattleStepShowsItsGuideFirstWhenItHasOne()
        {
            // The step is of type 2 with dungeon 101 and two guide pages. The pages are shown in
            // order on the Tutorial scene, and Battle starts only after the last one.
            server.Data["tutorial_steps"] = JsonNode.Parse("[{\"tutorial_type\":2,\"story_code\":0,\"dungeon_code\":101,\"graphic_paths\":[\"Tutorial/Guide/1\",\"Tutorial/Guide/2\"]}]");
            StartAsNewPlayer();
            Register();

            Assert.True(Shown("layerManager/tutorial"));
            Assert.Equal("Tutorial/Guide/1", Find<Image>("layerManager/tutorial/page").sprite.name);
            Tap("layerManager/tutorial/nextButton");
            Assert.Equal("Tutorial/Guide/2", Find<Image>("layerManager/tutorial/page").sprite.name);
            Assert.Equal("Tutorial", SceneName());
            Tap("layerManager/tutorial/nextButton");
            Assert.False(Shown("layerManager/tutorial"));
            Assert.Equal("Battle", SceneName());

            // Emptying graphic_paths on the stored step means a relaunch skips the guide and goes
            // straight to Battle.
            server.Data["tutorial_steps"][0]["graphic_paths"] = new JsonArray();
            Relaunch();
            Tap("gameStartButton");
            Assert.False(Shown("layerManager/tutorial"));
            Assert.Equal("Battle", SceneName());
        }
    }
}
