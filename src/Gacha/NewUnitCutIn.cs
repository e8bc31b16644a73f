using System.Collections.Generic;
using Core;
using Core.VO;
using UnityEngine;

namespace Scenes.Gacha
{
  /// <summary>
  /// The cut-in of a unit drawn for the first time: the unit and its rarity's stars.
  /// </summary>
  [RequireComponent(typeof(CutInEffectPlayer))]
  public class NewUnitCutIn : BaseScript
  {
    [SerializeField] private SpriteRenderer _unit;
    [SerializeField] private List<GameObject> _stars;

    public CutInEffectPlayer effectPlayer
    {
      get { return GetComponent<CutInEffectPlayer>(); }
    }

    public void Init(int code, int avatarCode, RarityType rarity, SceneAssets sceneAssets)
    {
      _unit.sprite = sceneAssets.Find<Sprite>(RewardVO.UnitSpritePath(code, avatarCode));
      for (var i = 0; i < _stars.Count; i++) _stars[i].SetActive(i == (int)rarity);
    }
  }
}
