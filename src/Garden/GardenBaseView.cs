using UnityEngine;

namespace Scenes.Garden
{
    /// <summary>
    /// Base of the garden's views.
    /// </summary>
    public class GardenBaseView : MonoBehaviour
    {
        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
