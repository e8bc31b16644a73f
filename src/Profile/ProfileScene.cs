/*
 * Loads the Profile scene with SceneMode.RemoveAllScenes and an empty callback.
 */
using Core;

namespace Scenes.Profile
{
    public class ProfileScene : BaseScene
    {
        public static void Load(int playerId)
        {
            LoadScene("Profile", baseScene => { }, SceneMode.RemoveAllScenes);
        }
    }
}
