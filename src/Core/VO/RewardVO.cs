/*
 * Describes one reward from the server and builds the paths to load its art: unit sprites by code
 * and avatar, and item icons from a single bundle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AssetBundles;
using UnityEngine;

namespace Core.VO
{
    [Serializable]
    public class RewardVO
    {
        public RewardType content_type;
        public RarityType rarity_type;
        public int code;
        public int avatar_code;
        public string name;
        public string icon_path;
        public int num;
        public bool get_flg;

        /// <summary>
        /// The sprite of a unit in one of its avatars.
        /// </summary>
        public static string UnitSpritePath(int code, int avatarCode)
        {
            // Code 10 with avatar 2 gives Unit/10/2.
            return "Unit/" + code + "/" + avatarCode;
        }

        public bool IsUnitPiece()
        {
            // Only UnitPiece counts; Unit and Item rewards return false.
            return content_type == RewardType.UnitPiece;
        }

        /// <summary>
        /// Loads the icons of the rewards.
        /// </summary>
        public static IEnumerator LoadAssets(SceneAssets sceneAssets, List<RewardVO> rewards)
        {
            // All icon paths go in one list, in reward order and with duplicates kept, and are
            // loaded as sprites from the item icon bundle.
            yield return sceneAssets.LoadAssetsFromBundle(Paths.item_icon, rewards.Select(r => r.icon_path).ToList(), typeof(Sprite));
        }
    }
}
