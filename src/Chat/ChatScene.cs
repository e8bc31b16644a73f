/*
 * Opens the Chat scene in place of every open scene, with a loaded callback that does nothing.
 */
using Core;

namespace Scenes.Chat
{
    public class ChatScene : BaseScene
    {
        public static void Load()
        {
            LoadScene("Chat", scene => { }, SceneMode.RemoveAllScenes);
        }
    }
}
