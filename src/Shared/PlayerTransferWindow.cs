using Shared.Modal;
using UnityEngine;

namespace Shared
{
    /// <summary>
    /// The window to move the player to another device (transfer) or to link this one.
    /// </summary>
    public class PlayerTransferWindow : BaseWindow
    {
        [SerializeField] GameObject transferView;
        [SerializeField] GameObject linkView;

        public static PlayerTransferWindow BuildForTransfer(GameObject prefab)
        {
            return Build(prefab, true);
        }

        public static PlayerTransferWindow BuildForLink(GameObject prefab)
        {
            return Build(prefab, false);
        }

        static PlayerTransferWindow Build(GameObject prefab, bool transfer)
        {
            var window = BuildFromPrefab<PlayerTransferWindow>(prefab);
            window.transferView.SetActive(transfer);
            window.linkView.SetActive(!transfer);
            return window;
        }
    }
}
