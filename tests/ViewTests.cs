/*
 * Builds individual UI views on their own with Make and checks what each renders from the value
 * objects handed to it, plus which callbacks or state changes taps produce. Private members are
 * read through Field. Wait lets deferred layout and cell pooling settle before cells are counted
 * or read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using Core.Battle;
using Core.VO;
using Scenes.Battle;
using Scenes.Catalog;
using Scenes.Deck;
using Scenes.Friend;
using Scenes.Item;
using Scenes.Unit;
using Scenes.Weapon;
using Shared;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ViewTests : GameTest
    {
        [Fact]
        public void ComposeItemsSelectOneItemMirrorItAndDropItWhenFilteredOut()
        {
            // Launch is needed so that App.core holds the shared compose-item filter condition
            // used below.
            Launch();
            var scene = Make<UnitScene>();
            var view = Make<UnitComposeItemsView>();
            // Seven items with code equal to id; item 2 has num 0, odd ids have attribute 1 and
            // even ids have attribute 0.
            var items = Enumerable.Range(1, 7).Select(i => new ItemVO { id = i, code = i, name = "item" + i, num = i == 2 ? 0 : i, attribute_type = i % 2, icon_path = "item_" + i }).ToList();
            view.Init(new UnitVO { attribute_type = 1 }, scene, new SceneAssets());
            var condition = App.core.unitComposeItemListConditionInfo;
            view.SetItemVOs(items);
            view.UpdateList();

            var cells = All<ItemCellView>().Where(c => c.gameObject.activeSelf && c.transform.parent.name == "content").ToList();
            Assert.Equal(7, cells.Count);
            Assert.Equal(new Vector2(120f, -92f), ((RectTransform)cells[6].transform).anchoredPosition);
            // Item 1's attribute 1 matches the unit's attribute 1, so its bonus mark shows; item
            // 2's attribute 0 does not match.
            Assert.True(Field<GameObject>(cells[0], "expBonus").activeSelf);
            Assert.False(Field<GameObject>(cells[1], "expBonus").activeSelf);
            // Item 2 has a count of zero, so it is covered and cannot be tapped.
            Assert.True(Field<GameObject>(cells[1], "inactiveCover").activeSelf);
            Assert.False(Field<Button>(cells[1], "button").interactable);

            // Selecting item 3 stores it on the view and fills and opens the put-item dialog with
            // its name.
            Tap(EnginePlayer.PathOf(cells[2].gameObject) + "/button");
            Assert.Equal(5, scene.cri.cueId);
            Assert.Same(items[2], view.selectedItemVO);
            var put = Field<UnitComposePutItemDialogView>(view, "putItemView");
            Assert.Equal("item3", Field<Text>(put, "itemName").text);
            Assert.True(put.gameObject.activeSelf);
            var selected = All<ItemCellView>().Single(c => c.gameObject.activeSelf && c.itemVO == items[2]);
            Assert.True(Field<GameObject>(selected, "focus").activeSelf);
            Tap(EnginePlayer.PathOf(All<ItemCellView>().Single(c => c.gameObject.activeSelf && c.itemVO == items[4]).gameObject) + "/button");
            // Selecting item 5 after item 3 leaves exactly one focused cell.
            Assert.Single(All<ItemCellView>(), c => c.gameObject.activeSelf && Field<GameObject>(c, "focus").activeSelf);
            // Filtering to attribute 1 keeps items 1, 3, 5 and 7, so the selected item 5 survives
            // the rebuild and stays focused.
            condition.attribute_types.Add(1);
            Wait(0.1f);
            view.UpdateList();
            Assert.True(Field<GameObject>(All<ItemCellView>().Single(c => c.gameObject.activeSelf && c.itemVO == items[4]), "focus").activeSelf);
            condition.attribute_types.Clear();
            view.UpdateList();

            // Init again reuses the same condition object held by App.core, so filters persist
            // across Init calls.
            view.Init(new UnitVO { attribute_type = 1 }, scene, new SceneAssets());
            Assert.Same(condition, App.core.unitComposeItemListConditionInfo);
            view.SetItemVOs(items);
            // Item 4 has attribute 0. Filtering to attribute 1 drops it, which clears the
            // selection and empties the dialog's item name.
            Tap(EnginePlayer.PathOf(All<ItemCellView>().Single(c => c.gameObject.activeSelf && c.itemVO == items[3]).gameObject) + "/button");
            condition.attribute_types.Add(1);
            view.UpdateList();
            Assert.Null(view.selectedItemVO);
            Assert.Equal(string.Empty, Field<Text>(put, "itemName").text);
            Wait(0.1f);
            // Four cells remain, one for each odd item.
            Assert.Equal(4, All<ItemCellView>().Count(c => c.gameObject.activeSelf && c.transform.parent.name == "content"));
        }

        [Fact]
        public void CurrencyViewsShowEachCoinAndAShortfallInRed()
        {
            var unit = Make<UnitCustomCurrencyView>();
            // The single-argument overload writes each coin count as plain text.
            unit.Init(new CurrencyVO { gold = 1, silver = 20, bronze = 300 });
            Assert.Equal(new[] { "1", "20", "300" }, new[] { "gold", "silver", "bronze" }.Select(f => Field<Text>(unit, f).text));
            // Only gold, where the second value 4 is below the first value 5, gets the other
            // color. Equal silver and larger bronze keep the default color.
            unit.Init(new CurrencyVO { gold = 5, silver = 5, bronze = 5 }, new CurrencyVO { gold = 4, silver = 5, bronze = 6 });
            Assert.Equal(new[] { 0xF13333FFu.ToColor(), 0x323232FFu.ToColor(), 0x323232FFu.ToColor() }, new[] { "gold", "silver", "bronze" }.Select(f => Field<Text>(unit, f).color));

            var weapon = Make<WeaponEnhanceCurrencyView>();
            weapon.Init(new CurrencyVO { gold = 7, silver = 8, bronze = 9 });
            Assert.Equal(new[] { "7", "8", "9" }, new[] { "gold", "silver", "bronze" }.Select(f => Field<Text>(weapon, f).text));
        }

        [Fact]
        public void SkillNamesShowTheAllysFaceOrABareTextAndTheEnemysAttack()
        {
            var assets = new SceneAssets();
            var load = assets.Load(new List<string> { "face_1" }, typeof(Sprite));
            // Draining the enumerator runs the load to completion, so Find returns the sprite
            // straight away.
            while (load.MoveNext()) { }
            var ally = Make<BattleSkillName>();
            ally.SetData(new AllyUnit { face_icon_path = "face_1" }, "ファイア", assets, null);
            Assert.Same(assets.Find<Sprite>("face_1"), Field<Image>(ally, "face").sprite);
            Assert.Equal("ファイア", Field<Text>(ally, "skillName").text);
            Assert.True(Field<GameObject>(ally, "card").activeSelf);
            // The text-only overload sets the name and hides the face card.
            ally.SetData("ターン終了");
            Assert.Equal("ターン終了", Field<Text>(ally, "skillName").text);
            Assert.False(Field<GameObject>(ally, "card").activeSelf);

            var enemy = Make<BattleEnemySkillName>();
            enemy.SetData(new EnemyUnit { name = "ゴブリン", face_icon_path = "face_1" }, assets);
            // The enemy's label is its name followed by the attack suffix.
            Assert.Equal("ゴブリンの攻撃", Field<Text>(enemy, "skillName").text);
            Assert.Same(assets.Find<Sprite>("face_1"), Field<Image>(enemy, "face").sprite);
        }

        [Fact]
        public void FriendCellsShowTheFriendAndOnlyTheGivenActions()
        {
            var cell = Make<FriendCellView>();
            // A login five minutes ago renders as 5分前 in the loginAt field.
            var friend = new FriendVO { name = "レオ", title = new TitleVO(), rank = 42, deck_power = 12345, comment = "よろしく", login_at = DateTimeOffset.UtcNow.AddMinutes(-5).ToUnixTimeSeconds() };
            var calls = new List<string>();
            // APPLY hides accept and shows reject with the cancel label; only the panel and reject
            // callbacks are set.
            cell.UpdateContent(new FriendInfo { friendVO = friend, assets = new SceneAssets(), infoType = FriendInfoType.APPLY, onPanelTap = f => calls.Add("panel"), onReject = f => calls.Add("reject") });
            Assert.Equal(new[] { "レオ", "5分前", "よろしく" }, new[] { "playerName", "loginAt", "comment" }.Select(f => Field<Text>(cell, f).text));
            Assert.Equal(new[] { "42", "12345" }, new[] { "rank", "power" }.Select(f => Field<Text>(Field<Number>(cell, f), "text").text));
            Assert.False(Field<Button>(cell, "acceptButton").gameObject.activeSelf);
            Assert.Same(Field<Sprite>(cell, "buttonLabelCancel"), Find<Image>("rejectButton/Label").sprite);
            Tap("FriendCellView(Clone)/rejectButton");
            Tap("FriendCellView(Clone)/panelTap");

            // APPROVAL shows both buttons with the approval and deny labels. The shared calls list
            // checks the order of callbacks across both contents.
            cell.UpdateContent(new FriendInfo { friendVO = friend, assets = new SceneAssets(), infoType = FriendInfoType.APPROVAL, onPanelTap = f => { }, onAccept = f => calls.Add("accept"), onReject = f => calls.Add("deny") });
            Assert.Same(Field<Sprite>(cell, "buttonLabelApproval"), Find<Image>("acceptButton/Label").sprite);
            Assert.Same(Field<Sprite>(cell, "buttonLabelDeny"), Find<Image>("rejectButton/Label").sprite);
            Tap("FriendCellView(Clone)/acceptButton");
            Tap("FriendCellView(Clone)/rejectButton");
            Assert.Equal(new[] { "reject", "panel", "accept", "deny" }, calls);
        }

        [Fact]
        public void EnemyDropsGetACellEachReplacedOnEverySet()
        {
            var view = Make<CatalogEnemyDropItemsView>();
            // Each reward gets its own cell, showing its count with a × prefix, scaled to 0.8.
            view.Set(new List<RewardVO> { new RewardVO { num = 2 }, new RewardVO { num = 3 } }, new SceneAssets());
            Wait(0.1f);
            var cells = All<RewardCellView>().Where(c => c.transform.parent.name == "content").ToList();
            Assert.Equal(new[] { "×2", "×3" }, cells.Select(c => Field<Text>(c, "number").text));
            Assert.All(cells, c => Assert.Equal(0.8f, c.transform.localScale.x));

            // A second Set replaces the earlier cells instead of appending to them.
            view.Set(new List<RewardVO> { new RewardVO { num = 4 } }, new SceneAssets());
            Wait(0.1f);
            Assert.Equal(new[] { "×4" }, All<RewardCellView>().Where(c => c.transform.parent.name == "content").Select(c => Field<Text>(c, "number").text));
        }

        [Fact]
        public void RemoveSlotDialogOpensTickedAndPassesBothChoices()
        {
            var deck = Make<DeckView>();
            var units = Field<List<Image>>(deck, "unitSlots");
            var weapons = Field<List<Image>>(deck, "weaponSlots");
            // Slot 0 of each list gets a sprite so that removal can be observed.
            units[0].sprite = weapons[0].sprite = Resources.Load<Sprite>("unit");
            var dialog = Make<RemoveSlotDialog>();
            var toggles = Field<List<Toggle>>(dialog, "toggles");
            // This toggle is unticked before Show to prove that Show resets every toggle to on.
            toggles[0].isOn = false;

            dialog.Show(deck);
            Assert.All(toggles, t => Assert.True(t.isOn));
            // Unticking the second toggle keeps the weapon slot, so only the unit slot is cleared
            // and the dialog closes.
            toggles[1].isOn = false;
            Tap("RemoveSlotDialog(Clone)/decideButton");
            Assert.Null(units[0].sprite);
            Assert.NotNull(weapons[0].sprite);
            Assert.False(dialog.gameObject.activeSelf);
        }
    }
}
