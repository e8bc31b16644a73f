/*
 * Drives the dungeon screens and their cell views through the GameTest harness and checks what the
 * player would see. Some facts reach the Dungeon scene through a home banner or through
 * OpenDungeons. Others build a single view with Make and call its Init or SetData directly. Each
 * step then taps objects by path and asserts on activeSelf flags, texts, sprite identity and the
 * callbacks a view fires. Cell objects are named "dungeon" plus the dungeon code, so code 401 is
 * found as dungeon401. The fake server can be disposed partway through a fact to make later
 * requests fail.
 */
using System.Collections.Generic;
using System.Linq;
using Core;
using Core.VO;
using Scenes.Dungeon;
using Scenes.Item;
using Shared;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class DungeonTests : GameTest
    {
        /// <summary>
        /// The exact text warningText must show when the selected tab lists no dungeon, checked
        /// after loading multi tab code 4.
        /// </summary>
        const string Warning = "現在解放されているダンジョンがありません\nメインストーリーやイベントストーリーを進めることで解放されます";

        /// <summary>
        /// The getter calls Find on every access, so after a reload or Init it reflects whatever
        /// selectView the scene holds at that moment.
        /// </summary>
        DungeonSelectView Select
        {
            get { return Find<DungeonSelectView>("selectView"); }
        }

        /// <summary>
        /// A player whose tutorial is finished opens the dungeons as a banner does.
        /// </summary>
        void OpenDungeons(int tabCode, bool multi)
        {
            StartAsNewPlayer();
            server.Data["tutorial_steps"] = new System.Text.Json.Nodes.JsonArray();
            App.proxy.Post<PlayerVO>("player/create", "name", "ユウキ", "title_code", 1);
            // The fetched player is stored in App.core.player before the scene load, and the name
            // check that follows relies on the load having finished within the one-second Wait.
            App.proxy.Post<PlayerVO>("player").Done(p => App.core.player = p);
            DungeonScene.LoadWithSelectTab(tabCode, multi);
            Wait(1f);
            Assert.Equal("Dungeon", SceneName());
        }

        bool Focused(string tab)
        {
            // activeSelf reads only the focus marker's own flag, so a tab can count as focused
            // even while its parent tabView is hidden.
            return Find("tabView/content/" + tab + "/focus").activeSelf;
        }

        List<string> DungeonCells()
        {
            // Only active cells whose name starts with "dungeon" are kept, which leaves out hidden
            // cells and other list cells. Where and Select keep the order of All, and the
            // exact-sequence asserts such as dungeon101 then dungeon102 depend on that order.
            return All<DungeonListCell>().Where(c => c.gameObject.activeSelf && c.name.StartsWith("dungeon")).Select(c => c.name).ToList();
        }

        [Fact]
        public void SoloAndMultiBannersOpenTheirTabWithItsRegionsOrDungeons()
        {
            ReachHome();
            Tap("bannerView/content/pageBase");

            Assert.True(Focused("tabListItemGO"));
            // Besides the focus marker, the event system's selected object must be the focused
            // tab's own button.
            Assert.Same(Find("tabView/content/tabListItemGO/button"), EventSystem.current.currentSelectedGameObject);
            Assert.True(Find("tabView").activeSelf);
            Assert.True(Find("regionListView").activeSelf);
            Assert.False(Find("dungeonListView").activeSelf);
            Assert.Equal(3, All<RegionListCell>().Count(c => c.gameObject.activeSelf));
            Assert.False(Find("warningText").activeSelf);
            Assert.Equal("メインストーリー", TextAt("Dungeon/headerTitle"));
            Assert.Equal(200, Find<Image>("tabListItemGO/image").sprite.texture.width);

            BackHome();
            // The second banner opens multi mode, where the tab shows dungeon401 directly and
            // hides the region list.
            Tap("bannerView/content/pageBase_1");
            Assert.True(Find<DungeonScene>("Dungeon").multi_flg);
            Assert.True(Focused("tabListItemGO"));
            Assert.True(Find("tabView").activeSelf);
            Assert.False(Find("regionListView").activeSelf);
            Assert.Equal(new[] { "dungeon401" }, DungeonCells());
            // The rp label is "RP " plus the dungeon's rp, so rp 15 gives "RP 15", the same format
            // the multi entry view uses.
            Assert.Equal("RP 15", TextAt("dungeon401/rp"));
            Assert.False(Find("warningText").activeSelf);

            // Loading tab code 4 in multi mode focuses tabListItemGO_1, which has no dungeons, so
            // the list is empty and the Warning text appears.
            DungeonScene.LoadWithSelectTab(4, true);
            Wait(1f);
            Assert.True(Focused("tabListItemGO_1"));
            Assert.Empty(DungeonCells());
            Assert.Equal(Warning, TextAt("warningText"));
            Assert.True(Find("warningText").activeSelf);
        }

        [Fact]
        public void ATabClickLoadsItsListAndMovesTheFocusAfterTheReply()
        {
            OpenDungeons(1, false);

            Tap("tabListItemGO_1/button");
            // Focus is asserted right after the tap, so the list reply must already be handled
            // when Tap returns for these checks to hold.
            Assert.True(Focused("tabListItemGO_1"));
            Assert.False(Focused("tabListItemGO"));
            Assert.Equal(new[] { "dungeon301" }, DungeonCells());
            Assert.False(Find("regionListView").activeSelf);
            Assert.Equal("イベント", TextAt("Dungeon/headerTitle"));
            Assert.Equal(CriAtomHandler.SE.SELECT_CANCEL, Find<DungeonScene>("Dungeon").cri.cueId);

            Tap("tabListItemGO/button");
            Assert.True(Focused("tabListItemGO"));
            Assert.True(Find("regionListView").activeSelf);
            Assert.False(Find("dungeonListView").activeSelf);

            // With the server gone, the next tab request fails. Exactly one dialog must appear,
            // and focus and the region list must stay on the first tab, so focus moves only after
            // a successful reply.
            server.Dispose();
            Tap("tabListItemGO_1/button");
            Assert.Single(Dialogs());
            Assert.True(Focused("tabListItemGO"));
            Assert.True(Find("regionListView").activeSelf);
        }

        [Fact]
        public void ARegionShowsItsDungeonsAndImageAndBackReturnsToTheRegions()
        {
            OpenDungeons(1, false);

            Tap("regionListView/content/cellBase/button");
            // The first region cell lists dungeon101 and dungeon102 in that order.
            Assert.Equal(new[] { "dungeon101", "dungeon102" }, DungeonCells());
            // Assert.Same requires the detail image to be the very sprite object that sceneAssets
            // holds for image_1, not merely an equal one.
            Assert.Same(Find<DungeonScene>("Dungeon").sceneAssets.Find<Sprite>("Dungeon/Region/image_1"), Find<Image>("regionDetailView/image").sprite);
            Assert.True(Find("regionDetailView").activeSelf);
            Assert.False(Find("tabView").activeSelf);
            Assert.False(Find("regionListView").activeSelf);
            // The third region cell's button must not be interactable for this new player.
            Assert.False(Find<Button>("regionListView/content/cellBase_2/button").interactable);

            // Back goes up one level per tap: first from region detail to the region list with
            // tabs, then out of the scene to Home.
            Tap("Dungeon/backButton");
            Assert.True(Find("regionListView").activeSelf);
            Assert.True(Find("tabView").activeSelf);
            Assert.False(Find("dungeonListView").activeSelf);
            Assert.False(Find("regionDetailView").activeSelf);
            Tap("Dungeon/backButton");
            Assert.Equal("Home", SceneName());
        }

        [Fact]
        public void ADungeonClickEntersItAndItsDropsShowWhatIsNotObtainedAsUnknown()
        {
            // Tab code 2 opens the event tab directly, where dungeon301's drop list holds a single
            // known item.
            OpenDungeons(2, false);

            Tap("dungeon301/dropItemButton");
            Assert.True(Find("dropItemList").activeSelf);
            // Only active DropItemCells parented directly to dropItemList count, so hidden cells
            // and cells used elsewhere are excluded.
            var drops = All<DropItemCell>().Where(c => c.gameObject.activeSelf && c.transform.parent.name == "dropItemList").ToList();
            Assert.Equal(new[] { "回復薬" }, drops.Select(d => Field<Text>(d, "dropName").text));
            Tap("dropItemCloseButton");
            Assert.False(Find("dropItemList").activeSelf);

            Tap("tabListItemGO/button");
            Tap("regionListView/content/cellBase/button");
            Tap("dungeon101/dropItemButton");
            drops = All<DropItemCell>().Where(c => c.gameObject.activeSelf && c.transform.parent.name == "dropItemList").ToList();
            // The second drop of dungeon101 shows "？？？" with the unknownItemIcon and a hidden
            // reward cell, while the first keeps its reward cell.
            Assert.Equal(new[] { "星のかけら", "？？？" }, drops.Select(d => Field<Text>(d, "dropName").text));
            Assert.True(Field<RewardCellView>(drops[0], "rewardCell").gameObject.activeSelf);
            Assert.True(Field<GameObject>(drops[1], "unknownItemIcon").activeSelf);
            Assert.False(Field<RewardCellView>(drops[1], "rewardCell").gameObject.activeSelf);

            Tap("dungeon101/button");
            Assert.Equal("DungeonEntry", SceneName());
            // After a relaunch, gameStartButton must lead back to DungeonEntry, so the entered
            // dungeon is restored across a restart.
            Relaunch();
            Tap("gameStartButton");
            Assert.Equal("DungeonEntry", SceneName());
        }

        [Fact]
        public void InitRestoresATabRegionAndDungeonList()
        {
            OpenDungeons(1, false);
            var tabs = Select.GetComponentInParent<DungeonScene>().sceneAssets;
            var region = new RegionVO { code = 1, image_path = "Dungeon/Region/image_1", thumb_path = "Dungeon/Region/thumb_1" };
            var tabList = new List<DungeonTabVO> { new DungeonTabVO { code = 1, name = "A", region_flg = true, selectable_flg = true }, new DungeonTabVO { code = 2, name = "B", selectable_flg = true } };
            var textures = new List<Texture2D> { new Texture2D(4, 4), new Texture2D(4, 4) };
            var dungeons = new List<DungeonVO> { new DungeonVO { code = 7, name = "X", require_item = new ItemVO() } };

            // A tab with region_flg set plus a region opens that region's detail directly. The one
            // dungeon with code 7 is listed as dungeon7.
            Select.Init(new ShowDungeonsVO { dungeon_tab = tabList[0], region = region, dungeon_tabs = tabList, regions = new List<RegionVO> { region }, dungeons = dungeons }, textures);
            Assert.Equal(new[] { "dungeon7" }, DungeonCells());
            Assert.True(Find("regionDetailView").activeSelf);
            Assert.False(Find("regionListView").activeSelf);
            Assert.False(Find("warningText").activeSelf);
            Assert.True(Find("tabView/content/tabListItemGO_2/focus").activeSelf);

            // With no region and empty lists, the same tab falls back to the region list, hides
            // the dungeon list and still keeps the warning hidden.
            Select.Init(new ShowDungeonsVO { dungeon_tab = tabList[0], dungeon_tabs = tabList, regions = new List<RegionVO>(), dungeons = new List<DungeonVO>() }, textures);
            Assert.True(Find("regionListView").activeSelf);
            Assert.False(Find("dungeonListView").activeSelf);
            Assert.False(Find("warningText").activeSelf);
        }

        static SceneAssets Sprites(params string[] paths)
        {
            // SceneAssets.Load is run to completion by stepping its enumerator with MoveNext until
            // it ends, so the sprites are ready without a running coroutine. The loop body is
            // empty because only the loading matters.
            var assets = new SceneAssets();
            var load = assets.Load(paths.ToList(), typeof(Sprite));
            while (load.MoveNext()) { }
            return assets;
        }

        [Fact]
        public void MultiEntryRoomSearchAndTriggerItemViews()
        {
            var assets = Sprites("item_2");
            var dungeon = new DungeonVO { code = 401, name = "巨人の砦", rp = 15, require_item = new ItemVO { code = 2, num = 5, icon_path = "item_2" } };
            var entry = Make<MultiEntrySelectView>();
            DungeonVO owner = null, joined = null;
            entry.Init(dungeon, d => owner = d, d => joined = d, assets);
            // Both rp labels read "RP 15" from rp 15, and requiredItemNum shows require_item.num,
            // 5.
            Assert.Equal(new[] { "RP 15", "RP 15", "5" }, new[] { "ownerRp", "entryRp", "requiredItemNum" }.Select(f => Field<Text>(entry, f).text));
            Assert.True(Field<GameObject>(entry, "requiredItem").activeSelf);
            Assert.Same(assets.Find<Sprite>("item_2"), Field<Image>(entry, "requiredItemIcon").sprite);
            Tap("MultiEntrySelectView(Clone)/ownerButton");
            Tap("MultiEntrySelectView(Clone)/entryButton");
            Assert.Same(dungeon, owner);
            Assert.Same(dungeon, joined);
            Tap("MultiEntrySelectView(Clone)/closeButton");
            Assert.False(entry.gameObject.activeSelf);
            // A blank ItemVO as require_item must hide the whole requiredItem block on the next
            // Init.
            dungeon.require_item = new ItemVO();
            entry.Init(dungeon, d => { }, d => { }, assets);
            Assert.False(Field<GameObject>(entry, "requiredItem").activeSelf);

            var search = Make<RoomSerachView>();
            var searched = new List<string>();
            search.Init(searched.Add);
            Assert.Equal("タップして入力", Field<Text>(search, "placeHolder").text);
            // With the field still empty, the search button passes nothing to the callback.
            Tap("RoomSerachView(Clone)/searchButton");
            Assert.Empty(searched);
            // Typing 1234567 yields the search "12345", so only the first five characters reach
            // the callback.
            Type("RoomSerachView(Clone)/roomIdField", "1234567");
            Tap("RoomSerachView(Clone)/searchButton");
            Assert.Equal(new[] { "12345" }, searched);
            // Tapping the background closes the view and also clears the field to an empty string.
            Tap("RoomSerachView(Clone)/background");
            Assert.False(search.gameObject.activeSelf);
            Assert.Equal(string.Empty, Field<WebGLNativeInputField>(search, "roomIdField").text);

            var trigger = Make<DungeonTriggerItemView>();
            var held = new ItemVO { code = 2, num = 2, name = "銀の鍵", icon_path = "item_2" };
            dungeon.require_item = new ItemVO { code = 2, num = 5 };
            // Of the held items, the one with code 1 is ignored and the code 2 item matching
            // require_item supplies the name, the icon and the cell's itemVO.
            trigger.Init(dungeon, new List<ItemVO> { new ItemVO { code = 1 }, held }, assets);
            Assert.Equal("「巨人の砦」を開始するのに\n必要なアイテムが不足しています", Field<Text>(trigger, "description").text);
            Assert.Equal("銀の鍵", Field<Text>(trigger, "itemName").text);
            // itemNums reads held over required, 2/5, with the held count 2, short of 5, wrapped
            // in a color tag.
            Assert.Equal("<color=#f13333>2</color>/5", Field<Text>(trigger, "itemNums").text);
            var cell = Field<ItemCellView>(trigger, "itemCell");
            Assert.Same(held, cell.itemVO);
            Assert.True(Field<Image>(cell, "icon").gameObject.activeSelf);
            Assert.Same(assets.Find<Sprite>("item_2"), Field<Image>(cell, "icon").sprite);
            Tap("DungeonTriggerItemView(Clone)/okButton");
            Assert.False(trigger.gameObject.activeSelf);
        }

        [Fact]
        public void AchievementAndDropCellsShowTheirState()
        {
            var achievement = Make<DungeonAchievementCell>();
            var icons = Field<List<Sprite>>(achievement, "achievementIcons");
            // A completed achievement takes icons[0] and colour 0x323232ff; an uncompleted one
            // takes icons[1] and 0xaf9960ff, each converted by ToColor before comparison.
            achievement.Init(new DungeonAchievementVO { isCompleted = true, description = "3回クリア" });
            Assert.Same(icons[0], Field<Image>(achievement, "icon").sprite);
            Assert.Equal(0x323232ffu.ToColor(), Field<Text>(achievement, "description").color);
            achievement.Init(new DungeonAchievementVO { isCompleted = false, description = "3回クリア" });
            Assert.Same(icons[1], Field<Image>(achievement, "icon").sprite);
            Assert.Equal(0xaf9960ffu.ToColor(), Field<Text>(achievement, "description").color);
            Assert.Equal("3回クリア", Field<Text>(achievement, "description").text);

            var drop = Make<DropItemCell>();
            drop.Init(new RewardVO { name = "銀の鍵", get_flg = false }, new SceneAssets());
            // The asserts check only the state left after Init, SetClearRewardFlg and
            // SetRewardItem in that order. The last call leaves the clear-reward flag and the
            // unknown icon hidden and the reward cell shown.
            drop.SetClearRewardFlg();
            drop.SetRewardItem(new RewardVO { name = "銀の鍵", num = 3, icon_path = "item_2" }, Sprites("item_2"));
            Assert.False(Field<Image>(drop, "clearRewardFlg").gameObject.activeSelf);
            Assert.False(Field<GameObject>(drop, "unknownItemIcon").activeSelf);
            Assert.Equal("銀の鍵", Field<Text>(drop, "dropName").text);
            var reward = Field<RewardCellView>(drop, "rewardCell");
            Assert.True(reward.gameObject.activeSelf);
            // The reward number is "×" followed by num, so num 3 gives "×3".
            Assert.Equal("×3", Field<Text>(reward, "number").text);
            Assert.NotNull(Field<Image>(reward, "icon").sprite);
        }

        [Fact]
        public void ASupportCellChoosesActsAndOpensDetailsOnALongPressOfARealPlayer()
        {
            var cell = Make<SupportCellView>();
            var calls = new List<string>();
            var vo = new DungeonSupportVO
            {
                name = "ミナ", real_player_flg = true, rank = 12, comment = "よろしく",
                title = new TitleVO(), first_unit = new UnitVO { level = 30 },
                powers = new DungeonSupportVO.Powers { deck_power = 1000, power = 500, hp = 300 },
                attribute_types = new DungeonSupportVO.AttributeTypes { red = 1, blue = 2, green = 3 },
            };
            // Rebuilds the cell from the same vo each time. Its callbacks log click, selected or
            // details into calls, so both which callback fired and the order are checked.
            void Update(bool selected, SupportDisplayType display) => cell.UpdateContent(new SupportInfo(vo, new SceneAssets(),
                v => calls.Add("click"), v => calls.Add("selected"), v => calls.Add("details"), display, selected));

            Update(false, SupportDisplayType.AttrBalance);
            // In AttrBalance display the attribute counts show, while deck powers and the comment
            // stay hidden.
            Assert.Equal(new[] { false, true, false }, new[] { "deckPowers", "attrBalance" }.Select(f => Field<GameObject>(cell, f).activeSelf).Append(Field<Text>(cell, "comment").gameObject.activeSelf));
            Assert.Equal(new[] { "1", "2", "3", "12" }, new[] { "redNum", "blueNum", "greenNum", "rank" }.Select(f => Field<Text>(Field<Number>(cell, f), "text").text));
            Assert.Same(Field<List<Sprite>>(cell, "nameFrames")[0], Field<Image>(cell, "playerNameFrame").sprite);
            // bg stays hidden in this unselected state.
            Assert.False(Field<Image>(cell, "bg").gameObject.activeSelf);
            Assert.Equal("Lv.30", Field<Text>(Field<Scenes.Unit.UnitCellView>(cell, "unitCell"), "sortValue").text);
            Tap("SupportCellView(Clone)/button");
            Update(true, SupportDisplayType.Comment);
            Assert.Equal("よろしく", Field<Text>(cell, "comment").text);
            Assert.True(Field<Text>(cell, "comment").gameObject.activeSelf);
            // The earlier tap, on the unselected cell, logged click; this one, after Update(true,
            // ...), logs selected.
            Tap("SupportCellView(Clone)/button");
            Assert.Equal(new[] { "click", "selected" }, calls);

            var longTap = Field<LongTap>(cell, "longTap");
            // A long press means pointer down, a 0.6 second hold, then pointer up. For a real
            // player it adds details, and the tap that follows adds no further selected entry.
            longTap.OnPointerDown(null);
            Wait(0.6f);
            longTap.OnPointerUp(null);
            EnginePlayer.Tap("SupportCellView(Clone)/button");
            Wait(0.1f);
            Assert.Equal(new[] { "click", "selected", "details" }, calls);

            // For a non-real player the same long press adds nothing, so calls stays at three
            // entries, and the name frame switches to nameFrames[1].
            vo.real_player_flg = false;
            Update(false, SupportDisplayType.DeckPower);
            Assert.Equal(new[] { "1000", "500", "300" }, new[] { "deckPower", "power", "hp" }.Select(f => Field<Text>(Field<Number>(cell, f), "text").text));
            Assert.Same(Field<List<Sprite>>(cell, "nameFrames")[1], Field<Image>(cell, "playerNameFrame").sprite);
            longTap.OnPointerDown(null);
            Wait(0.6f);
            longTap.OnPointerUp(null);
            EnginePlayer.Tap("SupportCellView(Clone)/button");
            Wait(0.1f);
            Assert.Equal(3, calls.Count);

            var selectedCell = Make<SelectedSupportCellView>();
            DungeonSupportVO chosen = null;
            selectedCell.SetData(vo, new SceneAssets(), v => chosen = v);
            Assert.Equal("ミナ", Field<Text>(selectedCell, "selectedSupportName").text);
            Tap("SelectedSupportCellView(Clone)/button");
            Assert.Same(vo, chosen);
            // Reset returns the cell to its empty state. The button's enabled flag, not
            // interactable, is what gets switched off.
            selectedCell.Reset();
            Assert.Equal("未選択", Field<Text>(selectedCell, "selectedSupportName").text);
            Assert.False(Field<Button>(selectedCell, "button").enabled);
            Assert.True(Field<GameObject>(selectedCell, "emptyTitleFrame").activeSelf);
            Assert.False(Field<GameObject>(selectedCell, "title").activeSelf);
        }
    }
}
