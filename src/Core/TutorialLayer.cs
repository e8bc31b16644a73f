using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Core
{
    /// <summary>
    /// Guide graphics shown one page after another over the scene.
    /// </summary>
    public class TutorialLayer : BaseScript
    {
        [SerializeField] Image page;
        [SerializeField] Button nextButton;

        void Awake()
        {
            SetActive(false);
        }

        /// <summary>
        /// The help of a screen, on the player's first visit; the visit is then recorded.
        /// </summary>
        public void ShowHelpView(AppConst.SceneType sceneType, Action onClose)
        {
            ShowPages(new List<string> { "Help/" + sceneType }, () =>
            {
                App.core.player.visited_scene_types.Add((int)sceneType);
                App.proxy.Post<Core.VO.PlayerVO>("player/visit", "scene_type", (int)sceneType);
                onClose();
            });
        }

        /// <summary>
        /// Shows the graphics in order; the next button turns the page and closes after the last.
        /// </summary>
        public void ShowPages(List<string> paths, Action onClose)
        {
            var index = 0;
            page.sprite = Resources.Load<Sprite>(paths[0]);
            SetActive(true);
            nextButton.SetListener(() =>
            {
                if (++index < paths.Count)
                {
                    page.sprite = Resources.Load<Sprite>(paths[index]);
                    return;
                }
                SetActive(false);
                onClose();
            });
        }
    }
}
