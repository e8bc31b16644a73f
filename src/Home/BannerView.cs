/*
 * Runs the banner carousel. Show rebuilds the pages from the banner list, keeping only banners
 * whose file path has an entry in the texture map. It gives each BannerItem the shared sound
 * source, then restarts a coroutine that moves one page forward every five seconds. Page toggles
 * get their on or off sprite when they are created, and again on each later change through
 * onToggleValueChange. Both Dispose and Show stop a running rotation before anything else, so a
 * second Show does not leave an older rotation running beside the new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using System.Linq;
using Core;
using Core.VO;
using Shared;
using UnityEngine;

namespace Scenes.Home
{
    public class BannerView : ToggledScrollView<BannerItem>
    {
        [SerializeField]
        ScrollSnap scrollSnap = null;

        [SerializeField]
        Sprite toggleOn = null;
        [SerializeField]
        Sprite toggleOff = null;

        CriAtomSource cri;
        private IEnumerator rotationCoroutine;

        public override void Dispose()
        {
            base.Dispose();
            if (rotationCoroutine != null)
            {
                StopCoroutine(rotationCoroutine);
                rotationCoroutine = null;
            }
        }

        public void Show(List<BannerVO> banners, Dictionary<string, Texture2D> textures, CriAtomSource cri)
        {
            this.cri = cri;
            ClearPages();
            CreatePages(banners,textures);
            onToggleValueChange += SetToggleState;
            if(rotationCoroutine != null)
            {
                StopCoroutine(rotationCoroutine);
                rotationCoroutine = null;
            }
            // The count passed in is that of the pages built, so a banner skipped in CreatePages
            // for lacking a texture takes no place in the rotation.
            rotationCoroutine = RotationBanner(GetAllPages().Count);
            StartCoroutine(rotationCoroutine);
        }

        void CreatePages(List<BannerVO> banners , Dictionary<string,Texture2D> textures)
        {
            // Any throws on a null list, so banners must not be null; an empty list builds no
            // pages.
            if (banners.Any())
            {
                // The index counts only pages actually built, so banners A, B (no texture) and C
                // become pages 0 and 1 with no gap.
                var index = 0;
                foreach (var banner in banners)
                {
                    if (banner == null) { continue; }
                    // A key present with a null value, as stored for a failed download, still
                    // builds a page, which BannerItem shows blank and unclickable.
                    if (!textures.ContainsKey(banner.banner_file_path)) { continue; }
                    Texture2D texture = textures[banner.banner_file_path];
                    CreatePage(index).Init(banner, texture, cri);
                    ++index;
                }
            }
        }

        protected override void ConfigureToggle(int index, Toggle toggle)
        {
            base.ConfigureToggle(index, toggle);
            // Sets the sprite at once, since the change event covers only later toggling.
            SetToggleState(toggle);
        }

        void SetToggleState(Toggle toggle)
        {
            // Searches the toggle's descendants for an Image named "Image"; a toggle without one
            // keeps its current look.
            Image image = toggle.gameObject.FindDeep<Image>("Image");
            if (image != null)
            {
                image.sprite = toggle.isOn ? toggleOn : toggleOff;
            }
        }

        private IEnumerator RotationBanner(int bannerCount)
        {
            // The page count is rechecked on every pass, so with zero or one banner the coroutine
            // ends immediately and never waits.
            while(GetAllPages().Count > 1)
            {
                yield return new WaitForSeconds(5f);
                var currentBannerPosition = GetCurrentPagePosition();
                // Wraps around: with 3 banners at position 2, (2 + 1) % 3 gives 0, the first page.
                currentBannerPosition = (currentBannerPosition + 1) % bannerCount;
                ChangePage(currentBannerPosition);
            }
        }
    }
}
