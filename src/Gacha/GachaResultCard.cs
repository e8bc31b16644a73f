/*
 * Wraps a result card's Animator: hidden after Init, shown by Show, driven by named states.
 */
using System.Collections;
using Core;
using Shared;
using UnityEngine;

namespace Scenes.Gacha
{
  public class GachaResultCard : BaseScript
  {
    [SerializeField] private Animator _animator;

    public void Init()
    {
      SetActive(false);
    }

    public void Show()
    {
      SetActive(true);
    }

    public void SetState(string stateName)
    {
      _animator.Play(stateName);
    }

    public IEnumerator Wait()
    {
      // Skips a frame so the state started by Play is current before waiting.
      yield return null;
      yield return new WaitForAnimation(_animator, 0, 1f);
    }
  }
}
