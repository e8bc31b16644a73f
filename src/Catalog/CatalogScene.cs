/*
 * Opens the Catalog scene in place of every open scene, with a loaded callback that does nothing.
 */
using Core;

namespace Scenes.Catalog
{
    public class CatalogScene : BaseScene
    {
        public static void Load()
        {
            LoadScene("Catalog", scene => { }, SceneMode.RemoveAllScenes);
        }
    }
}
