/*
 * Confirmation panel for tutorial registration: it shows the entered name with the chosen title's
 * icon and, on decide, passes the name and title code to the callback given to Init.
 */
using System;
using Core;
using Core.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Tutorial
{
    public class TutorialInputNameConfirmView : BaseScript
    {
        [SerializeField] private Text inputName;
        [SerializeField] private Image selectedTitle;
        [SerializeField] private Button cancelButton;
        [SerializeField] private Button decideButton;

        private Core.VO.TitleVO _titleVO;
        private Action<string, int> onClick;
        private SceneAssets _assets;

        public void Init(Action<string, int> onClick, SceneAssets assets)
        {
            this.onClick = onClick;
            _assets = assets;
            cancelButton.SetListener(Hide);
            decideButton.SetListener(OnClick);
        }

        public void Show(string inputName, Core.VO.TitleVO titleVO)
        {
            this.inputName.text = inputName;
            _titleVO = titleVO;
            // The sprite must already be in the assets passed to Init; TutorialScene loads every
            // title icon before initializing this view.
            selectedTitle.sprite = _assets.Find<Sprite>(titleVO.icon_path);
            SetActive(true);
        }

        public void Hide()
        {
            SetActive(false);
            // Hide clears the name, so Show has to run again before decide sends anything useful.
            inputName.text = string.Empty;
        }

        public void OnClick()
        {
            onClick(inputName.text, _titleVO.code);
        }
    }
}
