/*
 * Shows one gacha. Init stores its data and assets, shows the first slide and only the buttons the
 * data needs, and StartSlideShow then moves to the next slide every three seconds. Init must run
 * before the other calls, since they read vo.
 */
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
    private const float SlideSeconds = 3f;

    [SerializeField] private Image _slide;
    [SerializeField] private List<Button> _buttons;

    private SceneAssets _assets;
    /// <summary>
    /// The running slide show, kept so that a restart stops the old one first.
    /// </summary>
    private IEnumerator _slideShow;
    private int _slideIndex;

    public GachaVO vo { get; private set; }

    public void Init(GachaVO vo, SceneAssets sceneAssets)
    {
      this.vo = vo;
      _assets = sceneAssets;
      ShowSlide(0);
      // With two buttons in the data and four on the page, only the first two are shown.
      for (var i = 0; i < _buttons.Count; i++) _buttons[i].SetActive(i < vo.buttons.Count);
    }

    public void StartSlideShow()
    {
      if (_slideShow != null) StopCoroutine(_slideShow);
      _slideShow = SlideShow();
      StartCoroutine(_slideShow);
    }

    private IEnumerator SlideShow()
    {
      // With one slide or none, the loop never runs and the coroutine ends at once.
      while (vo.slide_paths.Count > 1)
      {
        yield return new WaitForSeconds(SlideSeconds);
        // With three slides the index goes 0, 1, 2 and then wraps back to 0.
        ShowSlide((_slideIndex + 1) % vo.slide_paths.Count);
      }
    }

    private void ShowSlide(int index)
    {
      _slideIndex = index;
      // An index past the end of the list clears the sprite, as index 0 does when there are no
      // slides.
      _slide.sprite = vo.slide_paths.Count > index ? _assets.Find<Sprite>(vo.slide_paths[index]) : null;
    }

    public void SetButtonClickListener(Action<GachaVO, GachaButtonVO> onButtonClick)
    {
      // Bounded by both lists, so surplus data buttons and surplus page buttons are both skipped.
      for (var i = 0; i < vo.buttons.Count && i < _buttons.Count; i++)
      {
        // Copied to a local, so each listener keeps its own button.
        var button = vo.buttons[i];
        _buttons[i].SetListener(() => onButtonClick(vo, button));
      }
    }
  }
}
