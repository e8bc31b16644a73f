/*
 * Sets up a unit evolution cut-in: the unit sprite from the scene assets, one lit star object per
 * rarity for before and after, and the two max levels.
 */
using System.Collections.Generic;
using Core;
using Core.VO;
using UnityEngine;

namespace Scenes.Gacha
{
  /// <summary>
  /// The cut-in of a unit that evolved: the unit, its rarity and max level before and after.
  /// </summary>
  [RequireComponent(typeof(CutInEffectPlayer))]
  public class EvolveUnitCutIn : BaseScript
  {
    [SerializeField] private SpriteRenderer _unit;
    [SerializeField] private List<GameObject> _beforeStars;
    [SerializeField] private List<GameObject> _afterStars;
    [SerializeField] private TextMesh _beforeLevel;
    [SerializeField] private TextMesh _afterLevel;

    public CutInEffectPlayer effectPlayer
    {
      // Looked up on each access; RequireComponent keeps the component on the object.
      get { return GetComponent<CutInEffectPlayer>(); }
    }

    public void Init(int code, int avatarCode, RarityType beforeRarity, RarityType afterRarity, SceneAssets sceneAssets)
    {
      // The sprite must already be in sceneAssets under UnitSpritePath, for example Unit/10/2.
      _unit.sprite = sceneAssets.Find<Sprite>(RewardVO.UnitSpritePath(code, avatarCode));
      // Only the star at the rarity's index stays on: a rarity of 2 lights the third object, and
      // an index past the end of the list lights none.
      for (var i = 0; i < _beforeStars.Count; i++) _beforeStars[i].SetActive(i == (int)beforeRarity);
      for (var i = 0; i < _afterStars.Count; i++) _afterStars[i].SetActive(i == (int)afterRarity);
    }

    public void SetLevel(int beforeMaxLevel, int afterMaxLevel)
    {
      _beforeLevel.text = beforeMaxLevel.ToString();
      _afterLevel.text = afterMaxLevel.ToString();
    }
  }
}
