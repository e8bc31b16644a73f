/*
 * Toggles the menu button, its title text and the home menu bar; both the button and the bar start
 * hidden when the layer wakes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Core
{
    /// <summary>
    /// The menu button with the current screen's title, and the home menu bar.
    /// </summary>
    public class MenuLayer : MonoBehaviour
    {
        [SerializeField] GameObject menuButton;
        [SerializeField] Text menuTitle;
        [SerializeField] GameObject homeMenu;

        void Awake()
        {
            menuButton.SetActive(false);
            homeMenu.SetActive(false);
        }

        public void HideMenuButton()
        {
            menuButton.SetActive(false);
        }

        public void ShowMenuButton(string title)
        {
            // The title is set before the button appears, so the button never shows with the
            // previous title.
            menuTitle.text = title;
            menuButton.SetActive(true);
        }

        public void ShowHomeMenu()
        {
            // The home menu always shows the button too, but keeps whatever title was last set.
            homeMenu.SetActive(true);
            menuButton.SetActive(true);
        }
    }
}
