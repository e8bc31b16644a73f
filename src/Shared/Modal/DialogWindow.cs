using System;
using UnityEngine;
using UnityEngine.UI;

namespace Shared.Modal
{
    /// <summary>
    /// A confirm (one button) or yes/no window; each button hands the window to its callback.
    /// </summary>
    public class DialogWindow : BaseWindow
    {
        [SerializeField] Text title;
        [SerializeField] Text message;
        [SerializeField] Button yesButton;
        [SerializeField] Button noButton;

        public void Open(string title, string message, Action<DialogWindow> onYes, Action<DialogWindow> onNo)
        {
            this.title.text = title;
            this.message.text = message;
            yesButton.SetListener(() => onYes(this));
            noButton.SetActive(onNo != null);
            if (onNo != null) noButton.SetListener(() => onNo(this));
            Open((Action)null);
        }
    }
}
