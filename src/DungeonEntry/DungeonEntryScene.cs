using Core;
using Core.VO;
using UnityEngine;

namespace Scenes.DungeonEntry
{
    public class DungeonEntryScene : BaseScene
    {
        [HideInInspector] public DungeonEntryVO entry;

        public static void LoadWithVO(DungeonEntryVO entry)
        {
            LoadScene("DungeonEntry", baseScene => (baseScene as DungeonEntryScene).entry = entry, SceneMode.RemoveAllScenes);
        }
    }
}
