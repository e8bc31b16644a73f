using System.Collections.Generic;
using System.Linq;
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
            return new GachaResultVO { reward = new RewardVO { content_type = type, rarity_type = rarity, name = "R" + rarity }, new_flg = isNew, converted_reward = converted };
        }

        static string State(Component component)
        {
            var info = component.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
            return new[] { "Draw", "Loop", "Open", "End" }.FirstOrDefault(info.IsName);
        }

        [Fact]
        public void AGachaBannerShowsAPagePerGachaAtTheChosenOne()
        {
            StartAsNewPlayer();
            GachaScene.LoadDesignationPage(2);
            Wait(1f);

            var scene = Find<GachaScene>("Gacha");
            var pages = All<GachaPage>().Where(p => p.gameObject.activeSelf && p.transform.parent.name == "content").ToList();
            Assert.Equal(new[] { 1, 2 }, pages.Select(p => p.vo.code));
            var toggles = new[] { "toggleBase", "toggleBase_1" }.Select(t => Find<Toggle>("scrollView/toggleContent/" + t)).ToList();
            Assert.Equal(new[] { false, true }, toggles.Select(t => t.isOn));
            Assert.Same(scene.sceneAssets.Find<Sprite>("Gacha/Tab/1"), toggles[0].gameObject.FindDeep<Image>("Image").sprite);
            Assert.Equal(0x7c7c7cffu.ToColor(), toggles[0].gameObject.FindDeep<Image>("Image").color);
            Assert.Equal(Color.white, toggles[1].gameObject.FindDeep<Image>("Image").color);
            Assert.Same(scene.sceneAssets.Find<Sprite>("Gacha/Slide/1_1"), Field<Image>(pages[0], "slide").sprite);
            Wait(3f);
            Assert.Same(scene.sceneAssets.Find<Sprite>("Gacha/Slide/1_2"), Field<Image>(pages[0], "slide").sprite);
        }

        [Fact]
        public void TheDrawEffectMovesFromDrawToLoopAndASingleDrawOpensItsCard()
        {
            var jingles = new List<bool>();
            var next = Make<Button>();
            var single = Make<GachaDrawEffect>();
            single.Init(new List<GachaResultVO> { Result(RewardType.Item, RarityType.Rare) }, jingles.Add);
            single.Show(next);
            var card = single.GetComponentsInChildrenOf<GachaResultCard>();
            Assert.Equal("2", card[0].name);
            Assert.True(card[0].gameObject.activeSelf);
            Assert.Equal("Draw", State(single.effectPlayer));

            Tap(next.name);
            Assert.Equal("Loop", State(single.effectPlayer));
            Assert.Equal("Loop", State(Field<Animator>(card[0], "_animator")));
            Assert.False(Field<bool>(single, "_finished"));
            EnginePlayer.Tap(next.name);
            Assert.Equal("Open", State(Field<Animator>(card[0], "_animator")));
            Wait(0.1f);
            Assert.True(Field<bool>(single, "_finished"));
            Assert.Equal(new[] { false, false, true }, jingles);

            var ten = Make<GachaDrawEffect>();
            var results = Enumerable.Range(0, 12).Select(i => i % 2 == 0 ? Result(RewardType.Unit, RarityType.SRare) : Result(RewardType.UnitPiece, RarityType.Normal)).ToList();
            ten.Init(results, jingles.Add);
            ten.Show(next);
            var cards = ten.GetComponentsInChildrenOf<GachaResultCard>();
            Assert.Equal(10, cards.Length);
            Assert.All(cards, c => Assert.StartsWith("_unitCardPrefab", c.name));
            Tap(next.name);
            Tap(next.name);
            Assert.True(Field<bool>(ten, "_finished"));
            Assert.Equal("End", State(ten.effectPlayer));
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
            introducer.StartCoroutine(introducer.Show(results, next, new SceneAssets(), scene));
            var jingle = Field<CriAtomSource>(scene.jingle, "source");

            var intro = introducer.GetComponentsInChildrenOf<GachaRewardIntroduction>().Single();
            Assert.Equal("かけら", Field<TextMesh>(intro, "_rewardName").text);
            Assert.True(Field<List<GameObject>>(intro, "_starObjects")[2].activeSelf);
            Assert.Equal(7, jingle.cueId);
            Tap(next.name);
            Assert.Single(introducer.GetComponentsInChildrenOf<NewUnitCutIn>());
            Assert.Equal(4, jingle.cueId);
            Tap(next.name);
            var evolve = introducer.GetComponentsInChildrenOf<EvolveUnitCutIn>().Single();
            Assert.Equal("80", Field<TextMesh>(evolve, "afterLevel").text);
            Assert.Equal(5, jingle.cueId);
            Tap(next.name);
            Assert.Equal("RCommon", Field<TextMesh>(introducer.GetComponentsInChildrenOf<GachaRewardIntroduction>().Single(), "_rewardName").text);
            Assert.Equal(7, jingle.cueId);

            introducer.OnSkip();
            Wait(0.1f);
            Assert.Empty(introducer.GetComponentsInChildrenOf<GachaRewardIntroduction>());
        }

        [Fact]
        public void FadeCoverTweensAndCallsBackAtTheEndAndPageButtonsCallTheListener()
        {
            var cover = Make<GachaFadeCover>();
            typeof(GachaFadeCover).GetField("_fadeDuration", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(cover, 1f);
            var renderer = Field<SpriteRenderer>(cover, "_spriteRenderer");
            var done = 0;
            cover.FadeOut(() => done++);
            Assert.True(cover.gameObject.activeSelf);
            Wait(0.5f);
            Assert.InRange(renderer.color.a, 0.4f, 0.6f);
            Assert.Equal(0, done);
            Wait(0.6f);
            Assert.Equal(1f, renderer.color.a);
            Assert.Equal(1, done);
            cover.FadeIn(() => done++);
            Wait(1.1f);
            Assert.Equal(0f, renderer.color.a);
            Assert.Equal(2, done);

            var page = Make<GachaPage>();
            var gacha = new GachaVO { code = 5, slide_paths = new List<string>(), buttons = new List<GachaButtonVO> { new GachaButtonVO(), new GachaButtonVO() } };
            page.Init(gacha, new SceneAssets());
            var clicked = new List<GachaButtonVO>();
            page.SetButtonClickListener((vo, button) => { Assert.Same(gacha, vo); clicked.Add(button); });
            Tap(page.name + "/buttons/1");
            Assert.Same(gacha.buttons[1], clicked.Single());
            Assert.False(Find(page.name + "/buttons/2").activeSelf);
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
            return EnginePlayer.AllObjects().Where(go => go.TryGetComponent(out found) && Below(go.transform.parent, component.transform))
                .Select(go => go.GetComponent<T>()).ToArray();
        }

        static bool Below(Transform t, Transform ancestor)
        {
            return t != null && (t == ancestor || Below(t.parent, ancestor));
        }
    }
}
