/*
 * Runs one banner page of the home carousel. Init takes a banner record, its downloaded texture
 * and a shared sound source. It turns the texture into the image's sprite and wires the button to
 * send the player somewhere based on the record's load_scene_type. A null texture leaves the
 * banner blank with no click handler, but the item is still activated. On click the sound plays
 * first, then the target is chosen: load_scene_code_or_path is read as a number for dungeon and
 * gacha targets and appended as a path for the information page.
 */
using Core;
using Core.VO;
using UnityEngine;
using UnityEngine.UI;
using Scenes.Dungeon;
using Scenes.Shop;
using Scenes.Gacha;
using Shared.Utils;

namespace Scenes.Home
{
    public class BannerItem : BaseScript
    {
        CriAtomSource cri;

        /// <summary>
        /// Both this and the button below are fetched with GetComponent on every access, so the
        /// Image and Button must sit on the same GameObject as this script.
        /// </summary>
        Image bannerImage { get { return GetComponent<Image>();} }

        Button bannerButton { get { return GetComponent<Button>(); } }

        public override void Dispose()
        {
            base.Dispose();
        }

        public void Init(BannerVO vo, Texture2D texture, CriAtomSource cri)
        {
            this.cri = cri;
            if (texture != null)
            {
                var rect = new Rect(0, 0, texture.width, texture.height);
                // The rect spans the whole texture, so a 640x200 download gives a 640x200 sprite,
                // with its pivot at the bottom-left corner.
                bannerImage.sprite = Sprite.Create(texture, rect, Vector2.zero);
                bannerButton.SetListener(() =>
                {
                    OnClick(vo);
                });
            }
            else
            {
                bannerImage.sprite = null;
                // Clearing listeners keeps a reused item from still sending the player to an
                // earlier banner's target.
                bannerButton.onClick.RemoveAllListeners();
            }
            SetActive(true);
        }

        Texture2D CreateBannerSprite(Texture2D texture)
        {
            return null;
        }

        void OnClick(BannerVO vo)
        {
            if(cri != null)
            {
                // Cue 1 is played from whatever cue sheet the caller configured on the shared
                // source.
                this.cri.Play(1);
            }
            switch (vo.load_scene_type)
            {
                case AfterLoadSceneType.Solo:
                    // Solo and Multi share one loader, and the bool picks the multiplayer tab.
                    DungeonScene.LoadWithSelectTab(vo.load_scene_code_or_path.ToInt(), false);
                    break;

                case AfterLoadSceneType.Multi:
                    DungeonScene.LoadWithSelectTab(vo.load_scene_code_or_path.ToInt(), true);
                    break;

                case AfterLoadSceneType.Gacha:
                    GachaScene.LoadDesignationPage(vo.load_scene_code_or_path.ToInt());
                    break;

                case AfterLoadSceneType.Shop:
                    ShopScene.Load();
                    break;

                case AfterLoadSceneType.DailyShop:
                    ShopScene.Load();
                    break;

                case AfterLoadSceneType.Information:
                    // The path is joined to the information base with a slash, so a value of 42
                    // opens the base followed by /42.
                    App.OpenURL(URLUtil.GetInformation() + "/" + vo.load_scene_code_or_path);
                    break;

                // Unlisted types only play the sound above.
                default:
                    break;
            }
        }
    }
}
