/*
 * Loads the Item scene with SceneMode.RemoveAllScenes and an empty callback.
 */
using Core;

namespace Scenes.Item
{
    public class ItemScene : BaseScene
    {
        public static void Load()
        {
            LoadScene("Item", scene => { }, SceneMode.RemoveAllScenes);
        }
    }
}
