/*
 * Drives episode 1 through the engine from a freshly created player and checks what the episode
 * scene shows as it is tapped through: its loaded assets, typed-out balloons, narrator text,
 * character motions, emotes and moves, background and cover changes, the log, skipping and the
 * reward. Every scene test starts with PlayEpisode, which creates the player before loading the
 * episode, and reads private view state by field name through Field. The completion callback only
 * bumps finished, so tests can see exactly when the episode hands control back. The last test
 * calls the EpisodeUtil parsers directly, with no scene.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Core;
using Core.VO;
using Scenes.Episode;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class EpisodeTests : GameTest
    {
        /// <summary>
        /// Counts calls of the completion callback given to EpisodeScene.Load; the reward tests
        /// expect it to stay 0 while the reward view is up and to reach 1 only once the episode has
        /// closed.
        /// </summary>
        int finished;

        EpisodeView View
        {
            get { return Find<EpisodeView>("Episode"); }
        }

        /// <summary>
        /// A signed-in player, then episode 1 loaded on top of the tutorial as the story step loads it.
        /// </summary>
        void PlayEpisode()
        {
            StartAsNewPlayer();
            // Creates the player on the test server and stores it as the current player before the
            // episode loads, since the balloons substitute the player's name into the (player)
            // placeholder.
            App.proxy.Post<PlayerVO>("player/create", "name", "ユウキ", "title_code", 1).Done(p => App.core.player = p);
            EpisodeScene.Load(1, () => finished++);
            Wait(1f);
        }

        EpisodeCharaView Chara(string code)
        {
            return View.charaStage.Chara(code);
        }

        Script_SpriteStudio_Root Root(string code)
        {
            return Field<Script_SpriteStudio_Root>(Chara(code), "root");
        }

        List<EpisodeSerifView> Serifs
        {
            get { return Field<List<EpisodeSerifView>>(View.serifStage, "serifBases"); }
        }

        [Fact]
        public void TheEpisodeLoadsItsAssetsAndPlaysItsLinesInGroups()
        {
            PlayEpisode();

            var assets = Find<EpisodeScene>("Episode").sceneAssets;
            Assert.NotNull(assets.Find<GameObject>("Episode/Bg/forest"));
            Assert.NotNull(assets.Find<GameObject>("Episode/Chip/101"));
            Assert.NotNull(assets.Find<Sprite>("Episode/Body/102"));
            Assert.NotNull(assets.Find<Sprite>("Episode/Hair/102_2"));
            Assert.NotNull(assets.Find<Sprite>("chip_icon_102"));
            Assert.NotNull(assets.Find<Sprite>("item_3"));
            Assert.Equal("第1話 森の出会い", TextAt("Episode/title"));
            Assert.False(Shown("modal/loading"));

            // View.lines holds the raw content of the current group, so the (player) placeholder
            // is still unreplaced here while the balloon shows the substituted text.
            Assert.Equal("こんにちは、(player)さん。", View.lines.Single().content);
            Assert.True(Find("nextBtn").activeSelf);
            Assert.True(Chara("101").gameObject.activeSelf);
            Assert.True(Chara("102").gameObject.activeSelf);
            Wait(1f);
            Assert.Equal("こんにちは、(player)さん。", View.lines.Single().content);

            Tap("nextBtn");
            // The raw content keeps its command prefix; {motion:joy, times:2} is what later drives
            // the joy_l animation played twice.
            Assert.Equal("{motion:joy, times:2}やあ、はじめまして！", View.lines.Single().content);
        }

        [Fact]
        public void DialogueGoesToTheSpeakersBalloonOrTheNarratorAndCommandsMoveTheCharacters()
        {
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            // Runs the whole episode under a culture whose decimal separator is a comma; the
            // positions and counts asserted below must come out the same under it, and the
            // previous culture is put back at the end.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            PlayEpisode();

            Assert.Equal(-458f, ((RectTransform)Chara("101").transform).anchoredPosition.x);
            Assert.Equal(458f, ((RectTransform)Chara("102").transform).anchoredPosition.x);
            Assert.Equal("wait_l", Root("101").animationName);
            Assert.Equal(0, Root("101").timesPlay);
            Assert.NotNull(Root("102").textures[(int)iOWNEDITEM_TEXTURE_TYPE.HAIR]);
            // Balloon 1 shows the speaker's name and the line with the player's name already
            // substituted, while balloon 2 stays hidden.
            Assert.Equal("こんにちは、ユウキさん。", Field<Text>(Serifs[1], "serif").text);
            Assert.Equal("ミナ", Field<Text>(Serifs[1], "unitName").text);
            Assert.False(Serifs[2].gameObject.activeSelf);

            // EnginePlayer.Tap plus a single Step exposes the typewriter's first frame: only the
            // first character shows, and the full line appears within a second.
            EnginePlayer.Tap("nextBtn");
            EnginePlayer.Step();
            Assert.Equal("や", Field<Text>(Serifs[4], "serif").text);
            Wait(1f);
            Assert.Equal("やあ、はじめまして！", Field<Text>(Serifs[4], "serif").text);
            Assert.False(Serifs[3].gameObject.activeSelf);
            // The {motion:joy, times:2} prefix becomes animation joy_l with timesPlay 2, so motion
            // names carry the same _l suffix as the idle wait_l.
            Assert.Equal("joy_l", Root("102").animationName);
            Assert.Equal(2, Root("102").timesPlay);

            Tap("nextBtn");
            Assert.Equal("wait_l", Root("101").animationName);
            var emote = Chara("101");
            Assert.True(Field<GameObject>(emote, "emoteBase").activeSelf);
            Assert.Same(View.EpisodeAssets.love_01, Field<Image>(emote, "emote").sprite);
            Assert.Same(View.EpisodeAssets.emote_bg_normal, Field<Image>(emote, "emoteBg").sprite);
            Assert.True(emote.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("EmoteNormal"));

            // A move command: a quarter second in, character 102 is strictly between its start at
            // 458 and its target at 190, so the move is animated rather than a jump; a second
            // later it rests at 190 with XIndex 3.
            EnginePlayer.Tap("nextBtn");
            Wait(0.25f);
            Assert.InRange(((RectTransform)Chara("102").transform).anchoredPosition.x, 191f, 457f);
            Wait(1f);
            Assert.Equal(190f, ((RectTransform)Chara("102").transform).anchoredPosition.x);
            Assert.Equal(3, Chara("102").XIndex);
            Tap("nextBtn");
            // A narrator line goes to narratorBase, and every speaker balloon is hidden while it
            // shows.
            Assert.Equal("ユウキは二人と森の奥へ向かった。", Field<Text>(Field<EpisodeSerifView>(View.serifStage, "narratorBase"), "serif").text);
            Assert.All(Serifs, serif => Assert.False(serif.gameObject.activeSelf));
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }

        [Fact]
        public void BackgroundsCoversHeadingsAndMusic()
        {
            // Inserts, before the line at index 13, a type-4 line in group 12 whose command
            // targets smoke; the test expects the episode to report an error naming it and keep
            // playing the later lines.
            server.Data["episodes"][0]["lines"].AsArray().Insert(13, JsonNode.Parse("{\"line_type\":4,\"group\":12,\"content\":\"{show:1}\",\"target_code\":\"smoke\"}"));
            PlayEpisode();

            Assert.True(Find("Episode/Bg/forest").activeSelf);
            Assert.False(Find("Episode/Bg/town").activeSelf);
            Assert.True(Find<Animator>("Episode/cover").GetCurrentAnimatorStateInfo(0).IsName("BlackEnd"));
            Assert.True(Find("buttonBase").activeSelf);
            Assert.Equal("第1話 森の出会い", TextAt("Episode/heading/text"));
            Assert.False(Find("Episode/heading").activeSelf);
            Assert.True(App.cri.bgm.IsPlaying);
            Assert.Contains("story01", Field<List<string>>(App.cri, "cueSheets"));

            // Five taps reach the second part: the heading text changes, the cover ends in
            // CloudEnd, and the forest background is swapped for town.
            for (var i = 0; i < 5; i++) Tap("nextBtn");
            Assert.Equal("その頃、町では…", TextAt("Episode/heading/text"));
            Assert.True(Find<Animator>("Episode/cover").GetCurrentAnimatorStateInfo(0).IsName("CloudEnd"));
            Assert.Contains(EnginePlayer.errors, e => e.Contains("smoke"));
            Assert.False(Find("Episode/Bg/forest").activeSelf);
            Assert.True(Find("Episode/Bg/town").activeSelf);
            Assert.Equal("また会おうね。", Field<Text>(Serifs[3], "serif").text);
        }

        [Fact]
        public void TheLogListsEachTextLineAndOpensAndCloses()
        {
            PlayEpisode();
            for (var i = 0; i < 4; i++) Tap("nextBtn");

            var cells = All<EpisodeLogCellView>().Where(c => c.gameObject.activeSelf && c.transform.parent.name == "content").ToList();
            Assert.Equal(4, cells.Count);
            // Sorting by negated y puts the topmost cell first: the newest line, a narrator entry,
            // sits at the top and the first spoken line at the bottom.
            var newest = cells.OrderBy(c => -((RectTransform)c.transform).anchoredPosition.y).First();
            Assert.True(Field<GameObject>(newest, "narratorBase").activeSelf);
            Assert.False(Field<GameObject>(newest, "serifBase").activeSelf);
            Assert.Equal("ユウキは二人と森の奥へ向かった。", Field<Text>(newest, "narrator").text);
            var first = cells.OrderBy(c => -((RectTransform)c.transform).anchoredPosition.y).Last();
            Assert.Equal("ミナ", Field<Text>(first, "unitName").text);
            Assert.Same(Find<EpisodeScene>("Episode").sceneAssets.Find<Sprite>("chip_icon_101"), Field<Image>(first, "unitIcon").sprite);

            // The log is hidden first so that its opening by logButton can be observed; tapping
            // the log view itself closes it.
            Find("logView").SetActive(false);
            Tap("logButton");
            Assert.True(Find("logView").activeSelf);
            Tap("logView");
            Assert.False(Find("logView").activeSelf);
        }

        [Fact]
        public void SkipStopsThePlayingLinesAndTheRewardShowsOnceUntilTapped()
        {
            server.Data["episodes"][0]["lines"].AsArray().RemoveAt(15);
            PlayEpisode();
            var dialog = Find("skipDialog");
            Tap("Episode/skipButton");
            Assert.True(dialog.activeSelf);
            Tap("skipDialog/modalButton");
            Assert.False(dialog.activeSelf);
            Tap("Episode/skipButton");
            Tap("skipDialog/cancelButton");
            Assert.False(dialog.activeSelf);
            Find("rewardView").SetActive(false);

            for (var i = 0; i < 4; i++) Tap("nextBtn");
            EnginePlayer.Tap("nextBtn");
            EnginePlayer.Tap("Episode/skipButton");
            EnginePlayer.Tap("skipDialog/skipButton");
            // Confirming skip ends the lines early; five seconds later the reward view is in its
            // Start state while the completion callback is still held back and the menu button
            // hidden.
            Wait(5f);
            Assert.False(dialog.activeSelf);
            Assert.True(Find("rewardView").activeSelf);
            Assert.True(Find<Animator>("rewardView").GetCurrentAnimatorStateInfo(0).IsName("Start"));
            Assert.Equal("これを持っていって！", TextAt("rewardView/rewardSerif"));
            Assert.Equal(0, finished);
            Assert.False(Find("layerManager/menu/menuButton").activeSelf);

            // Only tapping the reward finishes the episode: the callback fires once, music stops,
            // the menu returns and the Episode object is gone while the tutorial scene underneath
            // remains.
            Tap("rewardView");
            Assert.Equal(1, finished);
            Assert.False(App.cri.bgm.IsPlaying);
            Assert.True(Find("layerManager/menu/menuButton").activeSelf);
            Assert.Null(EnginePlayer.Find("Episode"));
            Assert.Equal("Tutorial", SceneName());
        }

        [Fact]
        public void WithoutARewardTheEndCallsBackAtOnce()
        {
            server.Data["episodes"][0]["reward"] = null;
            PlayEpisode();
            Tap("Episode/skipButton");
            Tap("skipDialog/skipButton");

            Assert.Equal(1, finished);
            Assert.Null(EnginePlayer.Find("Episode"));
        }

        [Fact]
        public void LinesSplitIntoTextAndCommandsAndCommandsIntoPairs()
        {
            // ParseLineContent splits at each {…} command and keeps commands as their own elements
            // in order; empty input gives no elements, and text without braces stays one element.
            Assert.Equal(new[] { "Hi", "{a:1}", "yo", "{a:1}" }, EpisodeUtil.ParseLineContent("Hi{a:1}yo{a:1}"));
            Assert.Empty(EpisodeUtil.ParseLineContent(string.Empty));
            Assert.Equal(new[] { "a.b(c)" }, EpisodeUtil.ParseLineContent("a.b(c)"));

            var pairs = EpisodeUtil.ParseCommandContent("{show:1, x: 2}");
            Assert.Equal(new[] { new KeyValuePair<string, string>("show", "1"), new KeyValuePair<string, string>("x", "2") }, pairs);
            Assert.Throws<System.IndexOutOfRangeException>(() => EpisodeUtil.ParseCommandContent("{show}"));

            // ParseArgs overrides defaults with matching pairs: x goes from 0 to 2, y keeps 0, and
            // show, which has no default, is left out of the result.
            var args = EpisodeUtil.ParseArgs(new Dictionary<string, string> { { "x", "0" }, { "y", "0" } }, pairs);
            Assert.Equal(new Dictionary<string, string> { { "x", "2" }, { "y", "0" } }, args);

            // ExtractText drops every command and joins the text around them, so a line holding
            // only a command yields an empty string.
            Assert.Equal("Hiyo!", EpisodeUtil.ExtractText("{show:1}Hi{wait:1}yo!"));
            Assert.Equal(string.Empty, EpisodeUtil.ExtractText("{show:1}"));
        }
    }
}
