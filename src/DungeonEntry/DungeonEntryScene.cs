/*
 * Opens the DungeonEntry scene in place of every open scene; DungeonScene calls it after a dungeon
 * entry succeeds.
 */
using Core;
using Core.VO;

namespace Scenes.DungeonEntry
{
    public class DungeonEntryScene : BaseScene
    {
        public static void LoadWithVO(DungeonEntryVO entry)
        {
            LoadScene("DungeonEntry", baseScene => { }, SceneMode.RemoveAllScenes);
        }
    }
}
