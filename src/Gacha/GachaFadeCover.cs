/*
 * Shows a full-screen black sprite whose alpha iTween animates: FadeIn goes from opaque to clear,
 * and FadeOut activates the object and goes from clear to opaque. iTween reaches SetValue and
 * OnComplete by name on this game object, so those names must stay as they are. Only one finish
 * callback is held, so starting a new fade replaces the previous one.
 */
using System;
using Core;
using UnityEngine;

namespace Scenes.Gacha
{
  [RequireComponent(typeof(SpriteRenderer))]
  public class GachaFadeCover : BaseScript
  {
    [SerializeField] private SpriteRenderer _spriteRenderer;
    [SerializeField] private float _fadeDuration;

    private Action _onFinish;

    public void Show()
    {
      SetValue(1f);
      SetActive(true);
    }

    public void Hide()
    {
      SetActive(false);
    }

    /// <summary>
    /// Leaves the object active at alpha 0 when done; Hide must be called to deactivate it.
    /// </summary>
    public void FadeIn(Action onFinish)
    {
      _onFinish = onFinish;
      iTween.ValueTo(gameObject, iTween.Hash("from", 1f,
                                             "to", 0f,
                                             "time", _fadeDuration,
                                             "onupdate", "SetValue",
                                             "oncomplete", "OnComplete",
                                             "oncompletetarget", gameObject));
    }

    public void FadeOut(Action onFinish)
    {
      SetValue(0f);
      SetActive(true);
      _onFinish = onFinish;
      iTween.ValueTo(gameObject, iTween.Hash("from", 0f,
                                             "to", 1f,
                                             "time", _fadeDuration,
                                             "onupdate", "SetValue",
                                             "oncomplete", "OnComplete",
                                             "oncompletetarget", gameObject));
    }

    private void SetValue(float alpha)
    {
      _spriteRenderer.color = new Color(0f, 0f, 0f, alpha);
    }

    private void OnComplete()
    {
      if (_onFinish != null)
      {
        _onFinish();
      }
    }
  }
}
