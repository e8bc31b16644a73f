/*
 * Drives the dungeon picker. A static entry point fetches the tab list, downloads every tab image,
 * then loads the scene and hands both to its Init. Each later list request goes through Request,
 * which loads the region and item sprites before calling back, so callbacks can find those sprites
 * at once. The scene also shows a drop list built from a hidden template cell, and sends the entry
 * request when a dungeon is chosen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AssetBundles;
using Core;
using Core.VO;
using Scenes.DungeonEntry;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Dungeon
{
    /// <summary>
    /// The dungeon picker's scene: its server requests, header and drop list.
    /// </summary>
    public class DungeonScene : BaseScene
    {
        /// <summary>
        /// Receives the tab list and the tab textures in Init.
        /// </summary>
        [SerializeField]
        private DungeonSelectView selectView;
        [SerializeField]
        private Text headerTitle;
        [SerializeField]
        private Button backButton;
        /// <summary>
        /// Panel of drop cells; Init hides it, and so does its close button.
        /// </summary>
        [SerializeField]
        private GameObject dropItemList;
        /// <summary>
        /// Template cell, kept hidden and cloned once per reward.
        /// </summary>
        [SerializeField]
        private DropItemCell dropItemCellBase;
        [SerializeField]
        private Button dropItemCloseButton;

        public CriAtomSource cri;

        /// <summary>
        /// Set by LoadWithSelectTab before Init starts; it is true for the multi list.
        /// </summary>
        [HideInInspector] public bool multi_flg;

        /// <summary>
        /// Asks for the solo or multi tabs with the given tab first, downloads the tab images, then
        /// opens the picker.
        /// </summary>
        public static void LoadWithSelectTab(int code, bool multi)
        {
            // The loading overlay stays up through the request, the downloads and the scene load;
            // Init hides it once the select view is ready.
            App.layer.modal.ShowLoading();
            // The download coroutine runs on App.Instance because no DungeonScene exists yet; the
            // scene loads only after every texture has arrived.
            App.proxy.Post<DungeonTabListVO>("dungeon/tabs", "first_tab_code", code, "multi", multi)
                .Done(vo => App.Instance.StartCoroutine(LoadTabTextures(vo, textures =>
                {
                    LoadScene("Dungeon", baseScene =>
                    {
                        var scene = baseScene as DungeonScene;
                        scene.multi_flg = multi;
                        // Init runs on the new scene, so it stops if that scene is destroyed.
                        scene.StartCoroutine(scene.Init(vo, textures));
                    }, SceneMode.RemoveAllScenes);
                })))
                .Catch(ShowError);
        }

        /// <summary>
        /// Downloads the tab images one at a time, in tab order.
        /// </summary>
        static IEnumerator LoadTabTextures(DungeonTabListVO vo, Action<List<Texture2D>> onFinish)
        {
            var textures = new List<Texture2D>();
            foreach (var tab in vo.dungeon_tabs)
            {
                Texture2D texture = null;
                // A failed download is only logged, and texture stays null.
                yield return App.loader.GetTexture(tab.image_path, t => texture = t, Debug.LogError);
                // A blank 2x2 texture fills a failed slot, so textures[i] still matches
                // dungeon_tabs[i].
                textures.Add(texture ?? new Texture2D(2, 2));
            }
            // Called once after the last tab, even if every download failed; an empty tab list
            // gives an empty texture list.
            onFinish(textures);
        }

        IEnumerator Init(DungeonTabListVO vo, List<Texture2D> textures)
        {
            // Sets the system sound cue sheet on the audio source.
            cri.cueSheet = "se_system";
            dropItemList.SetActive(false);
            dropItemCellBase.Hide();
            // The close button only hides the panel; its cells stay until the next drop request
            // rebuilds them.
            dropItemCloseButton.SetListener(() => dropItemList.SetActive(false));
            // Sprites are loaded before the select view is built, so the view can find them.
            yield return LoadAssets(vo);
            selectView.Init(vo, textures);
            App.layer.modal.HideLoading();
        }

        /// <summary>
        /// Region images and the icons of the items that dungeons require.
        /// </summary>
        IEnumerator LoadAssets(DungeonTabListVO vo)
        {
            // Either list may be absent from a response, and a null list is skipped.
            if (vo.regions != null)
            {
                // Each region adds two paths, its thumb and then its image.
                yield return sceneAssets.Load(vo.regions.SelectMany(r => new[] { r.thumb_path, r.image_path }).ToList(), typeof(Sprite));
            }
            if (vo.dungeons != null)
            {
                // Each dungeon needs a require_item, whose icon comes from the item icon bundle.
                yield return sceneAssets.LoadAssetsFromBundle(Paths.item_icon, vo.dungeons.Select(d => d.require_item.icon_path).ToList(), typeof(Sprite));
            }
        }

        /// <summary>
        /// Shared by the region and dungeon list calls: it posts, loads the sprites of the
        /// response, then calls back; failures open the error dialog.
        /// </summary>
        void Request(string api, Action<DungeonTabListVO> onSuccess, params object[] keyValues)
        {
            // keyValues are passed through as alternating names and values.
            App.proxy.Post<DungeonTabListVO>(api, keyValues)
                .Done(vo => StartCoroutine(AfterAssets(vo, onSuccess)))
                .Catch(ShowError);
        }

        IEnumerator AfterAssets(DungeonTabListVO vo, Action<DungeonTabListVO> onSuccess)
        {
            yield return LoadAssets(vo);
            onSuccess(vo);
        }

        public void GetRegionList(DungeonTabVO tab, Action<DungeonTabListVO> onSuccess)
        {
            Request("dungeon/regions", onSuccess, "tab_code", tab.code);
        }

        public void GetDungeonList(DungeonTabVO tab, Action<DungeonTabListVO> onSuccess)
        {
            Request("dungeon/dungeons", onSuccess, "tab_code", tab.code);
        }

        public void GetDungeonList(DungeonTabVO tab, RegionVO region, Action<DungeonTabListVO> onSuccess)
        {
            // Same endpoint as the tab-only overload, narrowed to one region by its code.
            Request("dungeon/dungeons", onSuccess, "tab_code", tab.code, "region_code", region.code);
        }

        /// <summary>
        /// The header shows the tab's name; its back button calls onBack.
        /// </summary>
        public void SetHeader(DungeonTabVO tab, Action onBack)
        {
            headerTitle.text = tab.name;
            backButton.SetListener(() => onBack());
        }

        public void ShowDropItemListView(DungeonVO dungeon)
        {
            // Requests the drops of one dungeon; their sprites load before any cell is built.
            App.proxy.Post<RewardListVO>("dungeon/drops", "dungeon_code", dungeon.code)
                .Done(vo => StartCoroutine(ShowDropItems(vo.rewards)))
                .Catch(ShowError);
        }

        IEnumerator ShowDropItems(List<RewardVO> rewards)
        {
            yield return RewardVO.LoadAssets(sceneAssets, rewards);
            // RemoveAll runs before the new cells are added, so each call rebuilds the list.
            dropItemList.RemoveAll<DropItemCell>();
            foreach (var reward in rewards)
            {
                var cell = dropItemList.AddPrefab<DropItemCell>(dropItemCellBase.gameObject);
                cell.Init(reward, sceneAssets);
                cell.Show();
            }
            // The panel opens only after every cell exists; with no rewards it opens empty.
            dropItemList.SetActive(true);
        }

        /// <summary>
        /// Enters the dungeon on the server and goes to its entry screen.
        /// </summary>
        public void OnClickDungeonCell(DungeonVO dungeon)
        {
            // The entry response goes straight to DungeonEntryScene.LoadWithVO, which replaces
            // every open scene.
            App.proxy.Post<DungeonEntryVO>("dungeon/entry", "dungeon_code", dungeon.code)
                .Done(DungeonEntryScene.LoadWithVO)
                .Catch(ShowError);
        }
    }
}
