/*
 * Displays one episode character: its sprite chip, its position on a grid of preset coordinates,
 * and an emote balloon. Init builds the chip once. DoShow places and activates the view, DoMotion
 * plays animations, DoWalk tweens the view sideways, and DoEmote fills and animates the balloon.
 * XIndex and YIndex index EpisodeView.CharaXs and CharaYs, and DoWalk starts from XIndex, so a
 * walk relies on an earlier DoShow.
 */
using UnityEngine;
using System.Collections;
using Core;
using Core.VO;
using Scenes.Garden;
using Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace Scenes.Episode
{
    public class EpisodeCharaView : BaseScript
    {
        Animator Anim
        {
            get { return GetComponent<Animator>(); }
        }

        [SerializeField]
        GameObject chipBase;

        [SerializeField]
        GameObject emoteBase;

        [SerializeField]
        Image emoteBg;

        [SerializeField]
        Image emote;

        [SerializeField]
        GardenAvatarChanger changer;

        GameObject chip;

        Script_SpriteStudio_Root root;

        public int XIndex;
        public int YIndex;

        public GardenUnitVO vo;

        public void Init(GardenUnitVO vo, SceneAssets assets)
        {
            this.vo = vo;
            // This name is what EpisodeCharaStageView.Chara matches a command's target code
            // against.
            name = vo.code.ToString();
            HideEmote();

            if (vo.avatar.default_flg)
            {
                // ポラリスなど、共通のアバター以外を選択した場合
                chip = chipBase.AddPrefab(assets.Find<GameObject>(vo.path));
                root = chip.GetComponentInChildren<Script_SpriteStudio_Root>(true);
            }
            else
            {
                // ステラ、アリエスなど、共通のアバターに衣装とヘアースタイルを合わせて着せ替える時
                chip = chipBase.AddPrefab(changer.gameObject);
                root = chip.GetComponentInChildren<Script_SpriteStudio_Root>(true);
                // Body and hair textures are swapped into the shared avatar's texture slots;
                // assets must already hold both sprites.
                root.TextureChangeTableMaterial((int)iOWNEDITEM_TEXTURE_TYPE.BODY, assets.Find<Sprite>(vo.body_path).texture);
                root.TextureChangeTableMaterial((int)iOWNEDITEM_TEXTURE_TYPE.HAIR, assets.Find<Sprite>(vo.avatar.Path(vo.shape_type)).texture);
            }

            chip.SetActive(true);
            // The child named "Forward" is put on the UI layer and reset to unit scale and zero
            // rotation, whatever the prefab carried.
            var forward = chip.FindDeep("Forward");
            forward.layer = LayerMask.NameToLayer("UI");
            forward.transform.localScale = new Vector3(1f, 1f, 1f);
            forward.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        }

        void Activate()
        {
            SetActive(true);
        }
        public void Deactivate()
        {
            SetActive(false);
        }

        public void DoShow(Dictionary<string, string> options)
        {
            XIndex = int.Parse(options["x"]);
            YIndex = int.Parse(options["y"]);

            // Non-numeric text makes int.Parse throw, and an index outside the preset arrays
            // throws here.
            var xPos = EpisodeView.CharaXs[XIndex];
            var yPos = EpisodeView.CharaYs[YIndex];

            Activate();

            ShowImmediately(xPos, yPos);

            root.PlayForEpisode(UnitMotion.wait_l, 0);
        }

        void ShowImmediately(float x, float y)
        {
            rectTransform.anchoredPosition = new Vector2(x, y);
        }

        public void DoMotion(string labelsString, Dictionary<string, string> options)
        {
            string separator = "->";

            if (labelsString.Contains(separator))
            {
                var r = new System.Text.RegularExpressions.Regex(" ");
                labelsString = r.Replace(labelsString, string.Empty);

                // Split uses '-' and '>' as separate characters, so "walk -> wait" becomes
                // "walk->wait", then "walk", "", "wait"; the empty entry is dropped, the first
                // label plays once and the second follows it.
                var splits = labelsString.Split(separator.ToCharArray()).ToList().FindAll(l => l != string.Empty).ToList();
                var before = UnitMotion.labels[splits[0]];
                var after = UnitMotion.labels[splits[1]];
                root.PlayForEpisode(before,1,after);
            }
            else
            {
                var motion = UnitMotion.labels[labelsString];
                // Spaces are stripped only in the arrow branch, so here the label must match a
                // UnitMotion key exactly.
                root.PlayForEpisode(motion, int.Parse(options["times"]));
            }
        }

        public IEnumerator DoWalk(Dictionary<string, string> options, Action<int> onInit)
        {
            var toXIndex = int.Parse(options["x"]);
            // InvariantCulture makes "1.5" parse as one and a half even where the locale uses a
            // decimal comma.
            var moveTime = float.Parse(options["time"], System.Globalization.CultureInfo.InvariantCulture);

            onInit(toXIndex);

            if (moveTime == 0)
            {
                // 時間指定がない場合は、移動距離から計算
                var distance = EpisodeView.CharaXs[XIndex] - EpisodeView.CharaXs[toXIndex];
                if (distance < 0)
                {
                    distance = distance * -1;
                }

                // Speed is fixed at 180 units per second: going from x -360 to 180 gives distance
                // 540 and a 3-second walk; walking to the current column keeps moveTime at 0.
                moveTime = distance / 180;
            }

            iTween.ValueTo(
                gameObject,
                iTween.Hash(
                    "from", EpisodeView.CharaXs[XIndex],
                    "to", EpisodeView.CharaXs[toXIndex],
                    "time", moveTime,
                    "onupdate", "OnUpdateDoMove",
                    "oncompletetarget", this.gameObject
                )
            );

            // XIndex changes to the destination as soon as the tween starts; the wait below only
            // holds the coroutine for the tween's duration.
            XIndex = toXIndex;

            yield return new WaitForSeconds(moveTime);
        }

        void OnUpdateDoMove(float x)
        {
            // iTween calls this on each update with the interpolated x; y stays where DoShow put
            // it.
            ShowImmediately(x, rectTransform.anchoredPosition.y);
        }

        public IEnumerator DoEmote(string label, Dictionary<string, string> options, EpisodeAssets episodeAssets)
        {
            emoteBg.sprite = episodeAssets.FindEmoteBg(options["bg"]);
            emote.sprite = episodeAssets.FindEmote(label);

            string clipName = EmoteAnimName(options);

            emoteBase.SetActive(true);
            Anim.Play(clipName, 0);
            // One frame passes so the Play request has been applied before waiting on the
            // animator.
            yield return null;

            yield return new WaitForAnimation(Anim, 0, 1f);
        }

        string EmoteAnimName(Dictionary<string, string> options)
        {
            var animName = string.Empty;
            switch (options["bg"])
            {
                // Only "normal" has a clip; any other bg, such as "think" or "cloud", is logged,
                // and an empty clip name is returned.
                case "normal":
                    animName = "EmoteNormal"; break;
            }

            if (animName == string.Empty)
            {
                Debug.LogError("Invalid emote bg: " + options["bg"]);
            }

            return animName;
        }

        public void HideEmote()
        {
            emoteBase.SetActive(false);
        }
    }
}
