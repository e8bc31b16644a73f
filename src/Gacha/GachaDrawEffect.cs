/*
 * Builds one result card per draw result under a fixed set of parent slots, reveals them and plays
 * a cut-in effect, then steps that effect through its states each time the next button is pressed.
 * Init must run before Show, since Show and Next use the card list it builds. A single-card draw
 * gets an extra open-card step before finishing, while a multi-card draw finishes on the press
 * made in Loop. Callers wait on Wait, which ends once the effect player reports completion through
 * OnFinishEffect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Core;
using Core.VO;
using Shared;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Gacha
{
  [RequireComponent(typeof(CutInEffectPlayer))]
  public class GachaDrawEffect : BaseScript
  {
    [SerializeField] private List<GameObject> _cardParents;
    [SerializeField] private GameObject _unitCardPrefab;
    [SerializeField] private List<GameObject> _otherCardPrefabs;

    private CutInEffectPlayer _effectPlayer;

    private List<GachaResultCard> _cards;
    private bool _finished;
    private Button _nextButton;
    private Action<bool> _onClickJingle;

    public CutInEffectPlayer effectPlayer
    {
      get
      {
        if (_effectPlayer == null)
        {
          _effectPlayer = GetComponent<CutInEffectPlayer>();
        }
        return _effectPlayer;
      }
    }

    public void Init(List<GachaResultVO> vos, Action<bool> onClickJingle)
    {
      _cards = CreateCards(vos);
      _onClickJingle = onClickJingle;
    }

    public void Show(Button nextButton)
    {
      _finished = false;
      _nextButton = nextButton;
      _cards.Each(card => card.Show());
      effectPlayer.Play(OnFinishEffect);
      effectPlayer.SetNextButton(nextButton, Next);
    }

    /// <summary>
    /// A press while in Draw moves the effect, and a lone card, to Loop; a press in Loop finishes.
    /// In any other state only the jingle callback with false runs.
    /// </summary>
    private void Next()
    {
      _onClickJingle(false);
      if (effectPlayer.IsCurrentState("Draw"))
      {
        effectPlayer.SetState("Loop");
        if (IsSingle())
        {
          _cards.Each(card => card.SetState("Loop"));
        }
      }
      else if (effectPlayer.IsCurrentState("Loop"))
      {
        if (IsSingle()) // 1개 뽑기는 짧게 함
        {
          _onClickJingle(true);
          _cards[0].SetState("Open");
          StartCoroutine(FinishAfterCardAnimation());
          effectPlayer.SetFinishButton(_nextButton);
        }
        else // 10개 뽑기는 다음 버튼 누르면 바로 넘어감
        {
          effectPlayer.Finish();
        }
      }
    }

    private IEnumerator FinishAfterCardAnimation()
    {
      foreach (var card in _cards)
      {
        yield return card.Wait();
      }
      effectPlayer.Finish();
    }

    private void OnFinishEffect()
    {
      _finished = true;
    }

    public IEnumerator Wait()
    {
      yield return new WaitUntil(() => _finished);
    }

    private List<GachaResultCard> CreateCards(List<GachaResultVO> vos)
    {
      List<GachaResultCard> retVal = new List<GachaResultCard>();
      for (var i = 0; i < vos.Count; i++)
      {
        // Results beyond the number of parent slots are dropped: 11 results with 10 slots give 10
        // cards.
        if (i == _cardParents.Count)
        {
          break;
        }
        GameObject parent = _cardParents[i];
        RewardVO vo = vos[i].GetRewardForView();
        retVal.Add(CreateCard(vo, parent));
      }
      return retVal;
    }

    private GachaResultCard CreateCard(RewardVO vo, GameObject parent)
    {
      var retVal = parent.AddPrefab<GachaResultCard>(GetCardPrefab(vo));
      retVal.Init();

      return retVal;
    }

    private GameObject GetCardPrefab(RewardVO vo)
    {
      if (vo.content_type == RewardType.Unit || vo.IsUnitPiece())
      {
        return _unitCardPrefab;
      }
      // Non-unit rewards pick a prefab by the integer value of the rarity, so the list needs an
      // entry at every index a rarity can take.
      return _otherCardPrefabs[(int)vo.rarity_type];
    }

    private bool IsSingle()
    {
      return _cards.Count == 1;
    }
  }
}
