/*
 * A table cell for one support candidate, plus the data object that feeds it. SupportInfo resolves
 * the title and unit face sprites once, when it is built. UpdateContent binds the tap and long-tap
 * handlers and fills the cell, toggling three detail panels by displayType. A tap goes to
 * onClickSelectedCell when the cell is marked selected and to onClickCell otherwise, and a long
 * tap reaches onLongTapCell only for real players.
 */
using Core;
using Core.VO;
using Scenes.Unit;
using Shared;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Dungeon
{
    public class SupportCellView : TableViewCell<SupportInfo>
    {
        [SerializeField]
        private UnitCellView unitCell;

        [SerializeField]
        private Image bg;

        [SerializeField]
        private Image titleIcon;

        [SerializeField]
        private Image playerNameFrame;

        [SerializeField]
        private Text playerName;

        [SerializeField]
        private Image friendIcon;

        [SerializeField]
        private Number rank;

        [SerializeField]
        private GameObject deckPowers;

        [SerializeField]
        private Number deckPower;

        [SerializeField]
        private Number power;

        [SerializeField]
        private Number hp;

        [SerializeField]
        private GameObject attrBalance;

        [SerializeField]
        private Number redNum;

        [SerializeField]
        private Number blueNum;

        [SerializeField]
        private Number greenNum;

        [SerializeField]
        private Text comment;

        [SerializeField]
        private LongTap longTap;

        [SerializeField]
        private Button button;

        [SerializeField]
        private GameObject selected;

        [SerializeField]
        private List<Sprite> nameFrames;

        /// <summary>
        /// Set by a long tap and cleared on release; a tap that arrives while it is set is ignored.
        /// </summary>
        bool longTapInvoked;

        public override void UpdateContent(SupportInfo info)
        {
            longTap.onLongTap = () =>
            {
                // The flag is set before the real-player check, so a long tap on a support that is
                // not a real player still suppresses the tap, even though no callback runs.
                longTapInvoked = true;

                if (!info.vo.real_player_flg)
                {
                    return;
                }

                info.onLongTapCell(info.vo);
            };

            longTap.onRelease = () =>
            {
                longTapInvoked = false;
            };

            button.SetListener(() =>
            {
                if (longTapInvoked) return;

                if (info.selectedFlg)
                {
                    info.onClickSelectedCell(info.vo);
                }
                else
                {
                    info.onClickCell(info.vo);
                }
            });

            selected.SetActive(info.selectedFlg);

            unitCell.SetData(
                info.vo.first_unit,
                info.unitIcon,
                SortType.Level
            );

            titleIcon.sprite = info.titleIcon;
            // Real players get the first name frame and no background; other supports get the
            // second frame with the background shown.
            playerNameFrame.sprite = (info.vo.real_player_flg ? nameFrames[0] : nameFrames[1]);
            bg.SetActive(!info.vo.real_player_flg);
            playerName.text = info.vo.name;
            friendIcon.SetActive(info.vo.friend_flg);
            rank.SetNum(info.vo.rank, uint.MaxValue, 0);

            // All three panels are toggled from the same displayType, so at most one is visible,
            // and the switch fills in only that panel's numbers.
            deckPowers.SetActive(info.displayType == SupportDisplayType.DeckPower);
            attrBalance.SetActive(info.displayType == SupportDisplayType.AttrBalance);
            comment.SetActive(info.displayType == SupportDisplayType.Comment);

            switch (info.displayType)
            {
                case SupportDisplayType.DeckPower:
                    deckPower.SetNum(info.vo.powers.deck_power, uint.MaxValue, 0);
                    power.SetNum(info.vo.powers.power, uint.MaxValue, 0);
                    hp.SetNum(info.vo.powers.hp, uint.MaxValue, 0);

                    break;

                case SupportDisplayType.AttrBalance:
                    redNum.SetNum(info.vo.attribute_types.red, uint.MaxValue, 0);
                    blueNum.SetNum(info.vo.attribute_types.blue, uint.MaxValue, 0);
                    greenNum.SetNum(info.vo.attribute_types.green, uint.MaxValue, 0);

                    break;

                case SupportDisplayType.Comment:
                    comment.text = info.vo.comment;

                    break;
            }
        }
    }

    public class SupportInfo
    {
        public DungeonSupportVO vo;
        public Sprite titleIcon;
        public Sprite unitIcon;

        public bool selectedFlg;

        public Action<DungeonSupportVO> onClickCell;
        public Action<DungeonSupportVO> onClickSelectedCell;
        public Action<DungeonSupportVO> onLongTapCell;

        public SupportDisplayType displayType;

        /// <summary>
        /// By default the cell shows the deck-power panel and is unselected; selectedFlg decides
        /// which click callback a tap reaches.
        /// </summary>
        public SupportInfo(
            DungeonSupportVO vo,
            SceneAssets assets,
            Action<DungeonSupportVO> onClickCell,
            Action<DungeonSupportVO> onClickSelectedCell,
            Action<DungeonSupportVO> onLongTapCell,
            SupportDisplayType displayType = SupportDisplayType.DeckPower,
            bool selectedFlg = false
        )
        {
            this.vo = vo;
            // Sprites are looked up here rather than in UpdateContent, so redrawing a reused cell
            // does no asset lookup.
            titleIcon = assets.Find<Sprite>(vo.title.icon_path);
            unitIcon = assets.Find<Sprite>(vo.first_unit.face_icon_path);
            this.onClickCell = onClickCell;
            this.onClickSelectedCell = onClickSelectedCell;
            this.onLongTapCell = onLongTapCell;
            this.displayType = displayType;
            this.selectedFlg = selectedFlg;
        }
    }
}
