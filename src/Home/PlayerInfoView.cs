using System;
using Core;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Home
{
    /// <summary>
    /// The player's name and title icon; a click opens the profile when enabled.
    /// </summary>
    public class PlayerInfoView : BaseScript
    {
        [SerializeField]
        private Button button;
        [SerializeField]
        private Text playerName;
        [SerializeField]
        private Image titleIcon;

        public void Init(Action onClick)
        {
            button.SetListener(() => onClick());
        }

        public void SetInfo(Sprite titleIcon)
        {
            playerName.text = App.core.player.name;
            this.titleIcon.sprite = titleIcon;
        }

        public void Toggle(bool enabled)
        {
            button.SetInteractable(enabled);
        }
    }
}
