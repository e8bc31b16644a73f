using System.Collections.Generic;
using Core;
using Core.VO;
using UnityEngine;

namespace Scenes.Battle
{
    public class BattleScene : BaseScene
    {
        [HideInInspector] public BattleVO battle;
        [HideInInspector] public List<int> unitIds;
        [HideInInspector] public List<int> supportIds;

        /// <summary>
        /// Resumes the battle the player is in.
        /// </summary>
        public static void Load(BattleVO battle)
        {
            LoadScene("Battle", baseScene => (baseScene as BattleScene).battle = battle, SceneMode.RemoveAllScenes);
        }

        /// <summary>
        /// Starts a battle in the dungeon with the units and supports given.
        /// </summary>
        public static void LoadAndStartBatle(int dungeonCode, List<int> unitIds, List<int> supportIds)
        {
            LoadScene("Battle", baseScene =>
            {
                var scene = baseScene as BattleScene;
                scene.battle = new BattleVO { dungeon_code = dungeonCode };
                scene.unitIds = unitIds;
                scene.supportIds = supportIds;
            }, SceneMode.RemoveAllScenes);
        }
    }
}
