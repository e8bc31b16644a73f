/*
 * A room search popup. The entered room ID, at most five characters long, goes to the search
 * callback, and an empty field makes the button do nothing. Hiding the popup, from the background
 * or the close button, also clears the field, so each opening starts blank. The placeholder
 * wording differs between WebGL and other platforms.
 */
using Core;
using Shared;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Core.VO;

namespace Scenes.Dungeon
{
    public class RoomSerachView : BaseScript
    {
        [SerializeField]
        private Button background;

        [SerializeField]
        private Button closeButton;

        [SerializeField]
        private Button searchButton;

        [SerializeField]
        private WebGLNativeInputField roomIdField;

        [SerializeField]
        private Text placeHolder;

        public void Init(System.Action<string> onClickSearchButton)
        {
            roomIdField.maxLength = 5;
            background.SetListener(Hide);
            closeButton.SetListener(Hide);

            placeHolder.text = Application.platform == RuntimePlatform.WebGLPlayer ? "クリックして入力" : "タップして入力";

            searchButton.SetListener(() =>
            {
                if (roomIdField.text == string.Empty)
                    return;

                onClickSearchButton(roomIdField.text);
            }
        );
        }

        public void Reset()
        {
            roomIdField.text = string.Empty;
        }

        public void Show()
        {
            SetActive(true);
        }

        public void Hide()
        {
            SetActive(false);
            Reset();
        }

        
    }
}
