/*
 * Shows and hides a terms dialog by toggling its GameObject's active state. Init must run before
 * the buttons do anything: modal and cancel hide the dialog, agree runs the caller's action, and
 * the terms button opens the terms URL.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Title
{
    public class TermsDialogView : Core.BaseScript
    {
        [SerializeField]
        private Button modal;

        [SerializeField]
        private Button cancelButton;

        [SerializeField]
        private Button agreeButton;

        [SerializeField]
        private Button termsButton;

        #region Method

        public void Init(UnityEngine.Events.UnityAction onClickAgree)
        {
            modal.SetListener(Hide);

            cancelButton.SetListener(Hide);

            // Agree does not hide the dialog here, so any hiding is up to the passed action.
            agreeButton.SetListener(onClickAgree);

            termsButton.SetListener(OnClickTermsButton);
        }

        public void OnClickTermsButton()
        {
            Core.App.OpenURL(Shared.Utils.URLUtil.GetTerms());
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        #endregion Method
    }
}
