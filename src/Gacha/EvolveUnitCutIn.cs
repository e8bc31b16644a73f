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
        [SerializeField] SpriteRenderer unit;
        [SerializeField] List<GameObject> beforeStars;
        [SerializeField] List<GameObject> afterStars;
        [SerializeField] TextMesh beforeLevel;
        [SerializeField] TextMesh afterLevel;

        public CutInEffectPlayer effectPlayer
        {
            get { return GetComponent<CutInEffectPlayer>(); }
        }

        public void Init(int code, int avatarCode, RarityType beforeRarity, RarityType afterRarity, SceneAssets sceneAssets)
        {
            unit.sprite = sceneAssets.Find<Sprite>("Unit/" + code + "/" + avatarCode);
            for (var i = 0; i < beforeStars.Count; i++) beforeStars[i].SetActive(i == (int)beforeRarity);
            for (var i = 0; i < afterStars.Count; i++) afterStars[i].SetActive(i == (int)afterRarity);
        }

        public void SetLevel(int beforeMaxLevel, int afterMaxLevel)
        {
            beforeLevel.text = beforeMaxLevel.ToString();
            afterLevel.text = afterMaxLevel.ToString();
        }
    }
}
