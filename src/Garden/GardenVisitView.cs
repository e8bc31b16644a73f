/*
 * Shows and hides the controls used while visiting a garden: Show turns on the back button, which
 * leads to FriendScene.Load, and the menu group with only its move button, then lowers the menu.
 * Hide turns these off and raises the menu again.
 */
using Scenes.Friend;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Garden
{
    public class GardenVisitView : GardenBaseView
    {
        [SerializeField]
        private GameObject menuButtonGroup;

        [SerializeField]
        private Button moveButton;

        [SerializeField]
        private Button editButton;

        [SerializeField]
        private Button cameraButton;

        [SerializeField]
        private Button backButton;

        [SerializeField]
        private Button effectButton;

        public override void Show()
        {
            Debug.Log("GardenVisitView.Show");

            this.backButton.SetActive(true);
            this.backButton.SetListener(FriendScene.Load);

            this.menuButtonGroup.SetActive(true);
            this.moveButton.SetActive(true);
            // Edit and effect buttons are kept hidden on a visit, so moving is the only menu
            // action offered.
            this.editButton.SetActive(false);
            this.effectButton.SetActive(false);

            // Show sets the menu's anchored y to -100 and Hide sets it to -20, so the two calls
            // switch between these offsets.
            this.menuButtonGroup.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -100f);
        }

        public override void Hide()
        {
            this.backButton.SetActive(false);

            this.menuButtonGroup.SetActive(false);
            this.moveButton.SetActive(false);

            this.moveButton.SetActive(false);
            this.menuButtonGroup.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -20f);
        }
    }
}
