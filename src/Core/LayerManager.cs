using UnityEngine;

namespace Core
{
    /// <summary>
    /// The layers drawn over every scene.
    /// </summary>
    public class LayerManager : MonoBehaviour
    {
        public ModalLayer modal;
        public MenuLayer menu;
        public HeaderLayer header;
        public BackgroundLayer background;
        public TutorialLayer tutorial;
    }
}
