using System;
using Core;
using UnityEngine;
using UnityEngine.UI;

namespace Shared.Modal
{
    /// <summary>
    /// A window over the scenes, built from a prefab in the modal layer; closing destroys it.
    /// </summary>
    public class BaseWindow : BaseScript
    {
        [SerializeField] Button closeButton;

        Action onClose;

        public static T BuildFromPrefab<T>(GameObject prefab) where T : Component
        {
            return App.layer.modal.gameObject.AddPrefab<T>(prefab);
        }

        /// <summary>
        /// Shows the window in place of the loading; onClose runs when it closes.
        /// </summary>
        public void Open(Action onClose)
        {
            this.onClose = onClose;
            closeButton.SetListener(() => Close());
            App.layer.modal.HideLoading();
            SetActive(true);
        }

        public void Close(Action onClosed = null)
        {
            SetActive(false);
            Destroy(gameObject);
            if (onClose != null) onClose();
            if (onClosed != null) onClosed();
        }
    }
}
