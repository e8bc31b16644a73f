/*
 * Runs the shared overlays: a blank modal that blocks input, a loading indicator that may appear
 * after a delay, and dialogs cloned from a hidden prefab. ShowLoading and HideLoading share one
 * coroutine handle, so only one delayed show is pending at a time.
 */
using System;
using System.Collections;
using Shared.Modal;
using UnityEngine;

namespace Core
{
    /// <summary>
    /// The loading indicator, the blank modal that blocks input, and the dialog windows.
    /// </summary>
    public class ModalLayer : MonoBehaviour
    {
        [SerializeField] GameObject loading;
        [SerializeField] GameObject blankModal;
        [SerializeField] DialogWindow dialogWindowPrefab;

        /// <summary>
        /// The pending delayed show, or null when none is running; kept so that a later ShowLoading
        /// or HideLoading can stop it.
        /// </summary>
        IEnumerator showLoading;

        void Awake()
        {
            loading.SetActive(false);
            blankModal.SetActive(false);
            // The prefab itself stays hidden; each dialog is a fresh copy made by BuildDialog.
            dialogWindowPrefab.SetActive(false);
        }

        /// <summary>
        /// Blocks input at once and shows the indicator after the delay.
        /// </summary>
        public void ShowLoading(float delay = 0f)
        {
            blankModal.SetActive(true);
            // A second call restarts the delay: ShowLoading(1) followed at once by ShowLoading(2)
            // shows the indicator two seconds after the second call.
            if (showLoading != null) StopCoroutine(showLoading);
            showLoading = ShowLoadingAfter(delay);
            StartCoroutine(showLoading);
        }

        IEnumerator ShowLoadingAfter(float delay)
        {
            // With a delay of zero or less there is no wait, but the indicator is still switched
            // on inside the coroutine.
            if (delay > 0f) yield return new WaitForSeconds(delay);
            loading.SetActive(true);
        }

        public void HideLoading()
        {
            // Stopping first keeps a pending delayed show from switching the indicator back on
            // after it was hidden.
            if (showLoading != null) StopCoroutine(showLoading);
            showLoading = null;
            loading.SetActive(false);
            blankModal.SetActive(false);
        }

        public void HideBlankModal()
        {
            // Leaves the indicator and any pending delayed show as they are.
            blankModal.SetActive(false);
        }

        public void OpenConfirmWindow(string title, string message, Action<DialogWindow> onOk)
        {
            // A confirm window passes no second callback, so it has only the OK path.
            BuildDialog().Open(title, message, onOk, null);
        }

        public void OpenYesNoWindow(string title, string message, Action<DialogWindow> onYes, Action<DialogWindow> onNo)
        {
            BuildDialog().Open(title, message, onYes, onNo);
        }

        /// <summary>
        /// Hides the loading and tells the error in a dialog.
        /// </summary>
        public void ShowError(Exception e)
        {
            HideLoading();
            // The dialog has a fixed title and the exception's message, and its OK button only
            // closes it.
            OpenConfirmWindow("エラー", e.Message, w => w.Close());
        }

        DialogWindow BuildDialog()
        {
            return BaseWindow.BuildFromPrefab<DialogWindow>(dialogWindowPrefab.gameObject);
        }
    }
}
