/*
 * Opens the BattleResult scene after every open scene fades out and is disposed, and does nothing
 * once it has loaded.
 */
using Core;

namespace Scenes.BattleResult
{
    public class BattleResultScene : BaseScene
    {
        public static void Load()
        {
            LoadScene("BattleResult", scene => { }, SceneMode.RemoveAllScenes);
        }
    }
}
