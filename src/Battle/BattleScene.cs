using System.Collections.Generic;
using Core;
using Core.VO;

namespace Scenes.Battle
{
    public class BattleScene : BaseScene
    {
        /// <summary>
        /// Resumes the battle the player is in.
        /// </summary>
        public static void Load(BattleVO battle)
        {
            LoadScene("Battle", baseScene => { }, SceneMode.RemoveAllScenes);
        }

        /// <summary>
        /// Starts a battle in the dungeon with the units and supports given.
        /// </summary>
        public static void LoadAndStartBattle(int dungeonCode, List<int> unitIds, List<int> supportIds)
        {
            LoadScene("Battle", baseScene => { }, SceneMode.RemoveAllScenes);
        }
    }
}
