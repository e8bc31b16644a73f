using System;
using System.Collections;
using System.Collections.Generic;
using Core;
using Core.VO;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Gacha
{
    /// <summary>
    /// A gacha's page: its slide show and a draw button for each of its buttons.
    /// </summary>
    public class GachaPage : BaseScript
    {
        const float SlideSeconds = 3f;

        [SerializeField] Image slide;
        [SerializeField] List<Button> buttons;

        SceneAssets assets;
        IEnumerator slideShow;

        public GachaVO vo { get; private set; }

        public int slideIndex { get; private set; }

        public void Init(GachaVO vo, SceneAssets sceneAssets)
        {
            this.vo = vo;
            assets = sceneAssets;
            ShowSlide(0);
            for (var i = 0; i < buttons.Count; i++) buttons[i].SetActive(i < vo.buttons.Count);
        }

        public void StartSlideShow()
        {
            if (slideShow != null) StopCoroutine(slideShow);
            slideShow = SlideShow();
            StartCoroutine(slideShow);
        }

        IEnumerator SlideShow()
        {
            while (vo.slide_paths.Count > 1)
            {
                yield return new WaitForSeconds(SlideSeconds);
                ShowSlide((slideIndex + 1) % vo.slide_paths.Count);
            }
        }

        void ShowSlide(int index)
        {
            slideIndex = index;
            slide.sprite = vo.slide_paths.Count > index ? assets.Find<Sprite>(vo.slide_paths[index]) : null;
        }

        public void SetButtonClickListener(Action<GachaVO, GachaButtonVO> onButtonClick)
        {
            for (var i = 0; i < vo.buttons.Count && i < buttons.Count; i++)
            {
                var button = vo.buttons[i];
                buttons[i].SetListener(() => onButtonClick(vo, button));
            }
        }
    }
}
