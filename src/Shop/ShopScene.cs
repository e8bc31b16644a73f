/*
 * Loads the Shop scene with SceneMode.RemoveAllScenes and an empty callback.
 */
using Core;

namespace Scenes.Shop
{
    public class ShopScene : BaseScene
    {
        public static void Load()
        {
            LoadScene("Shop", scene => { }, SceneMode.RemoveAllScenes);
        }
    }
}
