/*
 * Name entry panel: it caps input at 8 characters, clears the field each time it is shown and
 * passes the raw text to the Init callback, where the length check happens.
 */
using System;
using Core;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Tutorial
{
    public class TutorialInputNameView : BaseScript
    {
        [SerializeField] private WebGLNativeInputField textField;
        [SerializeField] private Text placeHolder;
        [SerializeField] private Button decideButton;

        private Action<string> onClick;

        public void Init(Action<string> onClick)
        {
            textField.maxLength = 8;
            this.onClick = onClick;
            // The placeholder asks for a click on WebGL and a tap on other platforms.
            placeHolder.text = Application.platform == RuntimePlatform.WebGLPlayer ? "クリックして入力" : "タップして入力";
            decideButton.SetListener(OnClick);
        }

        public void Show()
        {
            textField.text = string.Empty;
            SetActive(true);
        }

        public void Hide()
        {
            SetActive(false);
        }

        private void OnClick()
        {
            onClick(textField.text);
        }
    }
}
