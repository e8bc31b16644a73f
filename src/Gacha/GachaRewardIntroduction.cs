/*
 * Fills an introduction prefab for one reward: name text, the star object for its rarity, and an
 * icon sprite found in the scene assets by icon path. The effect player is fetched from the same
 * game object on first access and cached.
 */
using System.Collections.Generic;
using Core;
using Core.VO;
using Shared;
using UnityEngine;

namespace Scenes.Gacha
{
  [RequireComponent(typeof(CutInEffectPlayer))]
  public class GachaRewardIntroduction : BaseScript
  {
    [SerializeField] private TextMesh _rewardName;
    [SerializeField] private List<GameObject> _starObjects;
    [SerializeField] private SpriteRenderer _rewardSprite;
    private CutInEffectPlayer _effectPlayer;
    private SceneAssets _sceneAssets;

    private GameObject _pieceIconEffect;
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

    public void Init(RewardVO vo,SceneAssets sceneAssets)
    {
      // Stored first because SetRewardSprite reads it.
      _sceneAssets = sceneAssets;
      _rewardName.text = vo.name;

      var go = GetStarGameObject(vo.rarity_type);

      // A null entry in the star list means no star object is shown for that rarity.
      if (go != null)
      {
        go.SetActive(true);
      }

      SetRewardSprite(vo);
    }

    private void SetRewardSprite(RewardVO vo)
    {
      _rewardSprite.sprite = _sceneAssets.Find<Sprite>(vo.icon_path);
    }

    private GameObject GetStarGameObject(RarityType rarityType)
    {
      return _starObjects[(int)rarityType];
    }
  }
}
