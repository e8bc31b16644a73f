using UnityEngine;

namespace Core
{
    /// <summary>
    /// The header with the player's currencies.
    /// </summary>
    public class HeaderLayer : MonoBehaviour
    {
        void Awake()
        {
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }
    }
}
