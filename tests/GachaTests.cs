/*
 * Checks the gacha scene end to end: the banner pages and tabs opened at a chosen gacha, drawing
 * on the server, the card effect, and the introducer that presents each result with its cut-in and
 * jingle. The first two tests go through the engine from a new player; the third builds the scene,
 * introducer and next button directly and feeds the introducer hand-made results from Result.
 * GetComponentsInChildrenOf finds live components below an object by scanning every engine object,
 * which lets tests count cut-ins and introductions as they appear and go away.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Core;
using Core.VO;
using Scenes.Gacha;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class GachaTests : GameTest
    {
        static GachaResultVO Result(RewardType type, RarityType rarity, bool isNew = false, RewardVO converted = null)
        {
            // Each result is named R followed by its rarity, so a Common item comes out as
            // RCommon.
            return new GachaResultVO { reward = new RewardVO { content_type = type, rarity_type = rarity, name = "R" + rarity }, new_flg = isNew, converted_reward = converted };
        }

        [Fact]
        public void AGachaBannerShowsAPagePerGachaAtTheChosenOne()
        {
            StartAsNewPlayer();
            GachaScene.LoadDesignationPage(2);
            Wait(1f);

            var scene = Find<GachaScene>("Gacha");
            var pages = All<GachaPage>().Where(p => p.gameObject.activeSelf && p.transform.parent.name == "content").ToList();
            // LoadDesignationPage(2) builds a page per gacha but selects the second: its toggle is
            // on and drawn white, while the unselected tab takes the asserted color.
            Assert.Equal(new[] { 1, 2 }, pages.Select(p => p.vo.code));
            var toggles = new[] { "toggleBase", "toggleBase_1" }.Select(t => Find<Toggle>("_scrollView/toggleContent/" + t)).ToList();
            Assert.Equal(new[] { false, true }, toggles.Select(t => t.isOn));
            Assert.Same(scene.sceneAssets.Find<Sprite>("Gacha/Tab/1"), toggles[0].gameObject.FindDeep<Image>("Image").sprite);
            Assert.Equal(0x7c7c7cffu.ToColor(), toggles[0].gameObject.FindDeep<Image>("Image").color);
            Assert.Equal(Color.white, toggles[1].gameObject.FindDeep<Image>("Image").color);
            Assert.Same(scene.sceneAssets.Find<Sprite>("Gacha/Slide/1_1"), Field<Image>(pages[0], "_slide").sprite);
            // The slide cycles its images, showing 1_2 three seconds after 1_1.
            Wait(3f);
            Assert.Same(scene.sceneAssets.Find<Sprite>("Gacha/Slide/1_2"), Field<Image>(pages[0], "_slide").sprite);
        }

        [Fact]
        public void ADrawButtonDrawsOnTheServerPlaysItsCardsAndIntroducesEachResult()
        {
            // Replaces the first gacha's rewards with a single unit reward, so the introductions
            // after each draw are known in advance.
            server.Data["gachas"][0]["rewards"] = JsonNode.Parse("[{\"content_type\":1,\"rarity_type\":2,\"code\":102,\"avatar_code\":1,\"name\":\"レオ\",\"icon_path\":\"unit_102\",\"num\":1}]");
            StartAsNewPlayer();
            GachaScene.LoadDesignationPage(1);
            Wait(1f);
            var scene = Find<GachaScene>("Gacha");
            var introducer = Find<GachaRewardIntroducer>("_rewardIntroducer");
            var cover = Find("_fadeCover");

            // Button 1 draws ten: the fade cover goes up and the draw effect holds ten result
            // cards.
            Tap("pageBase/_buttons/1");
            Assert.True(cover.activeSelf);
            var effect = All<GachaDrawEffect>().Single();
            Assert.Equal(10, effect.GetComponentsInChildrenOf<GachaResultCard>().Length);
            // Two taps finish the card effect and bring a new-unit cut-in; the next tap replaces
            // it with a regular introduction showing the name asserted below.
            Tap("_nextButton");
            Tap("_nextButton");
            Assert.Empty(All<GachaDrawEffect>());
            Assert.Single(introducer.GetComponentsInChildrenOf<NewUnitCutIn>());
            Tap("_nextButton");
            Assert.Empty(introducer.GetComponentsInChildrenOf<NewUnitCutIn>());
            Assert.Equal("レオのかけら", Field<TextMesh>(introducer.GetComponentsInChildrenOf<GachaRewardIntroduction>().Single(), "_rewardName").text);
            // Skip drops the remaining introductions and lowers the cover.
            Tap("_skipButton");
            Assert.Empty(introducer.GetComponentsInChildrenOf<GachaRewardIntroduction>());
            Assert.False(cover.activeSelf);

            Tap("pageBase/_buttons/0");
            var card = All<GachaDrawEffect>().Single().GetComponentsInChildrenOf<GachaResultCard>().Single();
            Tap("_nextButton");
            // For a single draw the second tap opens the card and plays jingle cue 6, and its
            // introduction appears a second later.
            EnginePlayer.Tap("_nextButton");
            Assert.True(Field<Animator>(card, "_animator").GetCurrentAnimatorStateInfo(0).IsName("Open"));
            Assert.Equal(6, Field<CriAtomSource>(scene.jingle, "source").cueId);
            Wait(1f);
            Assert.Single(introducer.GetComponentsInChildrenOf<GachaRewardIntroduction>());
            Tap("_nextButton");
            Assert.Empty(introducer.GetComponentsInChildrenOf<GachaRewardIntroduction>());
            Assert.False(cover.activeSelf);

            // With the gacha gone from the server, the draw shows the error dialog and leaves the
            // page in place with no cover.
            server.Data["gachas"].AsArray().RemoveAt(0);
            Tap("pageBase/_buttons/0");
            Assert.Equal(new[] { "エラー: ガチャが見つかりません" }, Dialogs());
            Assert.False(cover.activeSelf);
            Assert.True(Find("content/pageBase").activeSelf);
        }

        [Fact]
        public void TheIntroducerIntroducesEachResultInOrderWithItsJingle()
        {
            Launch();
            var scene = Make<GachaScene>();
            var next = Make<Button>();
            var introducer = Make<GachaRewardIntroducer>();
            var piece = new RewardVO { content_type = RewardType.UnitPiece, rarity_type = RarityType.Rare, name = "かけら" };
            var evolved = Result(RewardType.Unit, RarityType.SSRare);
            evolved.before_rarity_type = RarityType.SRare;
            evolved.after_rarity_type = RarityType.SSRare;
            evolved.before_max_level = 60;
            evolved.after_max_level = 80;
            var results = new List<GachaResultVO> { Result(RewardType.Unit, RarityType.Normal, false, piece), Result(RewardType.Unit, RarityType.Rare, true), evolved, Result(RewardType.Item, RarityType.Common) };
            // Run as a coroutine on the introducer; each tap of next advances to the following
            // result in list order.
            introducer.StartCoroutine(introducer.Show(results, next, new SceneAssets(), scene));
            var jingle = Field<CriAtomSource>(scene.jingle, "source");

            var intro = introducer.GetComponentsInChildrenOf<GachaRewardIntroduction>().Single();
            // A result carrying converted_reward is introduced by the converted piece's name
            // rather than its own.
            Assert.Equal("かけら", Field<TextMesh>(intro, "_rewardName").text);
            Assert.True(Field<List<GameObject>>(intro, "_starObjects")[2].activeSelf);
            // Regular introductions play cue 7, a new unit's cut-in cue 4 and an evolution cut-in
            // cue 5.
            Assert.Equal(7, jingle.cueId);
            Tap(next.name);
            Assert.Single(introducer.GetComponentsInChildrenOf<NewUnitCutIn>());
            Assert.Equal(4, jingle.cueId);
            Tap(next.name);
            var evolve = introducer.GetComponentsInChildrenOf<EvolveUnitCutIn>().Single();
            // The evolution cut-in shows after_max_level, 80.
            Assert.Equal("80", Field<TextMesh>(evolve, "_afterLevel").text);
            Assert.Equal(5, jingle.cueId);
            Tap(next.name);
            Assert.Equal("RCommon", Field<TextMesh>(introducer.GetComponentsInChildrenOf<GachaRewardIntroduction>().Single(), "_rewardName").text);
            Assert.Equal(7, jingle.cueId);
        }
    }

    static class ComponentsInChildren
    {
        /// <summary>
        /// The live Ts below the component's object, without adding any.
        /// </summary>
        public static T[] GetComponentsInChildrenOf<T>(this Component component) where T : Component
        {
            T found = null;
            // Matching starts from each object's parent, so the component's own object is never
            // included; the out variable only feeds TryGetComponent, and the match is fetched
            // again with GetComponent.
            return EnginePlayer.AllObjects().Where(go => go.TryGetComponent(out found) && Below(go.transform.parent, component.transform))
                .Select(go => go.GetComponent<T>()).ToArray();
        }

        static bool Below(Transform t, Transform ancestor)
        {
            // Walks up the parents until it meets the ancestor or runs past the root.
            return t != null && (t == ancestor || Below(t.parent, ancestor));
        }
    }
}
