using UnityEngine.UI;

namespace Core
{
    public static class AppEventHandler
    {
        /// <summary>
        /// Gives the button the UI selection.
        /// </summary>
        public static void Select(Button button)
        {
            button.Select();
        }
    }
}
