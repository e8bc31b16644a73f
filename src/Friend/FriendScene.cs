/*
 * Opens the Friend scene in place of every open scene, with a loaded callback that does nothing.
 */
using Core;

namespace Scenes.Friend
{
    public class FriendScene : BaseScene
    {
        public static void Load()
        {
            LoadScene("Friend", scene => { }, SceneMode.RemoveAllScenes);
        }
    }
}
