using System;
using System.Collections;
using System.Collections.Generic;
using Core;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Gacha
{
  /// <summary>
  /// Plays a cut-in through its Animator's states, from "Draw" until it is finished.
  /// </summary>
  public class CutInEffectPlayer : BaseScript
  {
    private readonly List<Button> _buttons = new List<Button>();
    private Action _onFinish;
    private bool _finished;

    private Animator Anim
    {
      get { return GetComponent<Animator>(); }
    }

    public void Play(Action onFinish)
    {
      _onFinish = onFinish;
      _finished = false;
      SetState("Draw");
    }

    /// <summary>
    /// Plays until the button is pressed.
    /// </summary>
    public void Play(Button nextButton)
    {
      Play((Action)null);
      SetFinishButton(nextButton);
    }

    public void SetNextButton(Button button, Action onNext)
    {
      _buttons.Add(button);
      button.SetListener(() => onNext());
    }

    public void SetFinishButton(Button button)
    {
      _buttons.Add(button);
      button.SetListener(Finish);
    }

    public bool IsCurrentState(string stateName)
    {
      return Anim.GetCurrentAnimatorStateInfo(0).IsName(stateName);
    }

    public void SetState(string stateName)
    {
      Anim.Play(stateName);
    }

    public void Finish()
    {
      if (_finished) return;
      _finished = true;
      SetState("End");
      if (_onFinish != null) _onFinish();
    }

    public IEnumerator Wait()
    {
      yield return new WaitUntil(() => _finished);
    }

    /// <summary>
    /// Takes this player's listeners off the buttons it was given.
    /// </summary>
    public void ResetButtons()
    {
      foreach (var button in _buttons) button.onClick.RemoveAllListeners();
      _buttons.Clear();
    }
  }
}
