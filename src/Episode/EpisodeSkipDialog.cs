/*
 * A confirmation dialog for skipping: tapping the backdrop or cancel only hides it, while the skip
 * button runs the callback given to Init and then hides. Init must be called before Show, since
 * onClick is set there.
 */
using Core;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Episode
{
    public class EpisodeSkipDialog : BaseScript
    {
        [SerializeField]
        Button modalButton;

        [SerializeField]
        Button cancelButton;

        [SerializeField]
        Button skipButton;

        Action onClick;

        public void Init(Action onClick)
        {
            this.onClick = onClick;
            modalButton.SetListener(Hide);
            cancelButton.SetListener(Hide);
            skipButton.SetListener(OnClick);
        }

        public void Show()
        {
            SetActive(true);
        }

        public void Hide()
        {
            SetActive(false);
        }

        void OnClick()
        {
            onClick();
            Hide();
        }
    }
}
