using System;
using Core;
using Core.VO;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Dungeon
{
    /// <summary>
    /// A dungeon in the list: its name, its RP in multiplayer, and buttons to enter it and to see
    /// its drops.
    /// </summary>
    public class DungeonListCell : BaseScript
    {
        [SerializeField]
        private Text dungeonName;
        [SerializeField]
        private Text rp;
        [SerializeField]
        private Button button;
        [SerializeField]
        private Button dropItemButton;

        public void Init(DungeonVO dungeon, Action<DungeonVO> onClickCell, Action<DungeonVO> onClickDropItem, bool multiFlg)
        {
            dungeonName.text = dungeon.name;
            rp.text = "RP " + dungeon.rp;
            rp.SetActive(multiFlg);
            button.SetListener(() => onClickCell(dungeon));
            dropItemButton.SetListener(() => onClickDropItem(dungeon));
        }
    }
}
