using UnityEngine;

namespace Core
{
    /// <summary>
    /// The background behind scene changes.
    /// </summary>
    public class BackgroundLayer : MonoBehaviour
    {
        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
