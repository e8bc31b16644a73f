/*
 * Introduces draw results one at a time: for each result it instantiates a cut-in or introduction
 * prefab chosen from the reward kind, plays a jingle, runs the prefab's effect player with the
 * shared next button, waits for it, then clears its buttons and destroys it. Results are handled
 * strictly in list order, each finishing before the next starts. Show stores the button, assets
 * and scene in fields, so the other methods rely on Show having run first.
 */
using System.Collections;
using System.Collections.Generic;
using Core;
using Core.VO;
using Shared;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Gacha
{
  public class GachaRewardIntroducer : BaseScript
  {
    [SerializeField] private GameObject _newUnitCutInPrefab;
    [SerializeField] private GameObject _evolveUnitCutInPrefab;
    [SerializeField] private GameObject _unitPieceIntroPrefab;
    [SerializeField] private List<GameObject> _otherIntroPrefabs;

    private SceneAssets _sceneAssets;
    private GachaScene _scene;
    private Button _nextButton;

    public IEnumerator Show(List<GachaResultVO> vos, Button nextButton, SceneAssets sceneAssets,GachaScene scene)
    {
      _nextButton = nextButton;
      _sceneAssets = sceneAssets;
      _scene = scene;
      foreach (GachaResultVO vo in vos)
      {
        yield return Introduce(vo);
      }
    }

    private IEnumerator Introduce(GachaResultVO vo)
    {
      var effectPlayer = CreateEffectPlayer(vo);
      if (effectPlayer != null)
      {
        PlayJingle(vo);
        effectPlayer.Play(_nextButton);
        yield return effectPlayer.Wait();
        effectPlayer.ResetButtons();
        Destroy(effectPlayer.gameObject);
      }
    }

    /// <summary>
    /// Checks run in a fixed order: a unit piece wins over a new or evolved unit, a new unit wins
    /// over evolution, and anything else falls to a prefab indexed by the integer rarity value.
    /// </summary>
    private CutInEffectPlayer CreateEffectPlayer(GachaResultVO vo)
    {
      var rewardVO = vo.GetRewardForView();
      if (rewardVO.IsUnitPiece())
      {
       
        var introduction = AddPrefab<GachaRewardIntroduction>(_unitPieceIntroPrefab);
        introduction.Init(rewardVO,_sceneAssets);
        return introduction.effectPlayer;
      }
        
      if (vo.IsNewUnit())
      {
        NewUnitCutIn cutin = AddPrefab<NewUnitCutIn>(_newUnitCutInPrefab);
        cutin.Init(rewardVO.code, rewardVO.avatar_code, rewardVO.rarity_type, _sceneAssets);
        return cutin.effectPlayer;
      }
      if (vo.HasUnitEvolved())
      {
        EvolveUnitCutIn cutin = AddPrefab<EvolveUnitCutIn>(_evolveUnitCutInPrefab);
        cutin.Init(rewardVO.code, rewardVO.avatar_code, vo.before_rarity_type, vo.after_rarity_type, _sceneAssets);
        cutin.SetLevel(vo.before_max_level, vo.after_max_level);
        return cutin.effectPlayer;
      }

      GachaRewardIntroduction intro = AddPrefab<GachaRewardIntroduction>(GetOtherIntroductionPrefab(rewardVO));
      intro.Init(rewardVO,_sceneAssets);
      return intro.effectPlayer;
    }

    /// <summary>
    /// Any playing jingle is stopped first. Unit rewards pick track 3, 4 or 5 by rarity band, and a
    /// unit whose rarity is in none of the three bands plays nothing; every other content type
    /// plays track 7.
    /// </summary>
    private void PlayJingle(GachaResultVO vo)
    {
      var rewardVO = vo.GetRewardForView();
      if (_scene.jingle.IsPlaying) _scene.jingle.Stop();
      switch (rewardVO.content_type)
      {
        case RewardType.Unit:
          if (rewardVO.rarity_type == RarityType.Normal || rewardVO.rarity_type == RarityType.Common) {
            Debug.Log("Jingle: Summon01");
            _scene.jingle.Play(3);
          }
          else if (rewardVO.rarity_type == RarityType.Rare) {
            Debug.Log("Jingle: Summon02");
            _scene.jingle.Play(4);
          }
          else if (rewardVO.rarity_type == RarityType.SRare || rewardVO.rarity_type == RarityType.SSRare) {
            Debug.Log("Jingle: Summon03");
            _scene.jingle.Play(5);
          }
          break;
        default:
          _scene.jingle.Play(7);
          break;
      }
    }

    private GameObject GetOtherIntroductionPrefab(RewardVO vo)
    {
      // Needs an entry at every integer value of the rarity type.
      return _otherIntroPrefabs[(int)vo.rarity_type];
    }

    public void OnSkip()
    {
      RemoveAll();
    }
  }
}
