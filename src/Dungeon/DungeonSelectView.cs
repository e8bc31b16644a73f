/*
 * Drives the dungeon selection screen: a row of tabs, and for each tab either a region list
 * leading to a dungeon list with a region detail image, or a dungeon list directly. One of the
 * Init overloads must run first, since it caches the parent DungeonScene that every click handler
 * uses for sounds, headers and list requests. The public tab, region and dungeon fields track the
 * current selection and are cleared as the user moves back up. Tab and region clicks fetch lists
 * through the scene and update the views only when its callback delivers them.
 */
using Core;
using Core.VO;
using Shared;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Scenes.Dungeon
{
    public class DungeonSelectView : BaseScript
    {
        [SerializeField]
        private ScrollRect tabView;
        [SerializeField]
        private GameObject tabListItemGO;
        [SerializeField] private RegionListView regionListView;
        [SerializeField] private DungeonListView dungeonListView;
        [SerializeField] private RegionDetailView regionDetailView;
        [SerializeField]
        private Text warningText;
        [HideInInspector]
        public List<DungeonTabVO> dungeonTabs;
        [HideInInspector]
        public DungeonTabVO dungeonTab;
        [HideInInspector]
        public List<RegionVO> regions;
        [HideInInspector]
        public RegionVO region;
        [HideInInspector]
        public List<DungeonVO> dungeons;
        [HideInInspector]
        public DungeonVO dungeon;
        DungeonTabCellView selectedDungeonTab;
        DungeonScene scene;
        private string WARNING_TEXT = "現在解放されているダンジョンがありません\nメインストーリーやイベントストーリーを進めることで解放されます";

        /// <summary>
        /// Rebuilds the tab row and opens the tab whose code equals first_tab_code. textures is
        /// indexed in step with dungeon_tabs, so it needs at least as many entries, in the same
        /// order.
        /// </summary>
        public void Init(DungeonTabListVO vo, List<Texture2D> textures)
        {
            scene = GetComponentInParent<DungeonScene>();

            // The starting tab is chosen by code before the loop, so the loop can focus the
            // matching cell as soon as it creates it.
            dungeonTab = vo.dungeon_tabs.FirstOrDefault((dungeonTab) => { return dungeonTab.code == vo.first_tab_code; });

            // Old tab cells are removed first, so calling Init again does not duplicate the row.
            tabView.content.gameObject.RemoveAll<DungeonTabCellView>();
            for (var i = 0; i < vo.dungeon_tabs.Count; i++)
            {
                var dungeonTab = tabView.content.gameObject.AddPrefab<DungeonTabCellView>(tabListItemGO);
                dungeonTab.Init(vo.dungeon_tabs[i], textures[i], OnClickTab);
                if (vo.dungeon_tabs[i].code == this.dungeonTab.code)
                {
                    selectedDungeonTab = dungeonTab;
                    selectedDungeonTab.Focus();
                }
            }

            // The tab's region flag decides the starting screen: region tabs open on the region
            // list, other tabs on the dungeon list.
            if (this.dungeonTab.region_flg)
            {
                regionListView.Init(vo.regions, scene.sceneAssets, OnClickRegionCell);
                ShowTab();
                ShowRegionList();
                ShowWarningText(!vo.regions.Any());
            }
            else
            {
                Debug.Log(scene.multi_flg);
                dungeonListView.Init(vo.dungeons, scene.sceneAssets, OnClickDungeonCell, scene.ShowDropItemListView, scene.multi_flg);
                HideTab();
                ShowDungeonList();
                ShowWarningText(!vo.dungeons.Any());
            }

            
        }

        /// <summary>
        /// Restores the screen for a tab and region given by the VO, instead of opening the first
        /// tab. Tabs are matched with == on the tab objects rather than by code, and textures must
        /// line up with dungeon_tabs as in the other overload.
        /// </summary>
        public void Init(ShowDungeonsVO vo, List<Texture2D> textures)
        {
            scene = GetComponentInParent<DungeonScene>();
            dungeonTab = vo.dungeon_tab;
            region = vo.region;

            tabView.content.gameObject.RemoveAll<DungeonTabCellView>();
            for (var i = 0; i < vo.dungeon_tabs.Count; i++)
            {
                var dungeonTab = tabView.content.gameObject.AddPrefab<DungeonTabCellView>(tabListItemGO);
                dungeonTab.Init(vo.dungeon_tabs[i], textures[i], OnClickTab);
                if (vo.dungeon_tabs[i] == this.dungeonTab)
                {
                    selectedDungeonTab = dungeonTab;
                    selectedDungeonTab.Focus();
                }
            }

            // For region tabs the region list is filled even when the dungeon list will be shown,
            // so going back to it needs no new request.
            if (this.dungeonTab.region_flg)
            {
                regionListView.Init(vo.regions, scene.sceneAssets, OnClickRegionCell);
                ShowWarningText(!vo.regions.Any());
                
            }

            // An empty dungeon list falls back to the region list with no warning; a tab without
            // regions shows its empty dungeon list with the warning instead.
            if (vo.dungeons.Count != 0 || !this.dungeonTab.region_flg)
            {
                dungeonListView.Init(vo.dungeons, scene.sceneAssets, OnClickDungeonCell, scene.ShowDropItemListView, scene.multi_flg);
                ShowDungeonList();
                ShowWarningText(!vo.dungeons.Any());
                if (region != null)
                {
                    regionDetailView.Init(region, scene.sceneAssets);
                }
            }
            else
            {
                ShowRegionList();
                ShowWarningText(false);
            }
        }

        /// <summary>
        /// Resets the whole selection to the new tab, plays a sound and sets the header before any
        /// request. It then loads either regions or dungeons, depending on the tab's region flag.
        /// </summary>
        public void OnClickTab(DungeonTabVO tab, DungeonTabCellView cell)
        {
            dungeonTab = tab;
            regions = null;
            region = null;
            dungeons = null;
            dungeon = null;

            scene.cri.Play(CriAtomHandler.SE.SELECT_CANCEL);

            scene.SetHeader(dungeonTab, Scenes.Home.HomeScene.Load);
            if (tab.region_flg)
            {
                scene.GetRegionList(tab, (vo) =>
                {
                    regions = vo.regions;
                    regionListView.Init(vo.regions, scene.sceneAssets, OnClickRegionCell);

                    // Focus moves from the previous cell to the clicked one only inside the
                    // callback, once the list has been delivered.
                    if (selectedDungeonTab != null) selectedDungeonTab.Unfocus();
                    selectedDungeonTab = cell;
                    cell.Focus();

                    ShowRegionList();
                    ShowWarningText(!vo.regions.Any());
                });
            }
            else
            {
                scene.GetDungeonList(tab, vo =>
                {
                    dungeons = vo.dungeons;
                    dungeonListView.Init(vo.dungeons, scene.sceneAssets, OnClickDungeonCell, scene.ShowDropItemListView, scene.multi_flg);

                    if (selectedDungeonTab != null) selectedDungeonTab.Unfocus();
                    selectedDungeonTab = cell;
                    cell.Focus();

                    ShowDungeonList();
                    ShowWarningText(!vo.dungeons.Any());
                });
            }
        }

        /// <summary>
        /// Stores the region, then requests its dungeons and shows them with the region's detail
        /// image when the callback runs.
        /// </summary>
        public void OnClickRegionCell(RegionVO region)
        {
            this.region = region;

            scene.cri.Play(CriAtomHandler.SE.SELECT_SCREEN_OPEN);

            scene.GetDungeonList(dungeonTab, region, vo =>
            {
                dungeons = vo.dungeons;
                dungeonListView.Init(dungeons, scene.sceneAssets, OnClickDungeonCell, scene.ShowDropItemListView, scene.multi_flg);
                regionDetailView.Init(region, scene.sceneAssets);
                ShowDungeonList();
            });

            // The warning is hidden straight away, outside the callback, so an empty dungeon list
            // for a region shows no warning.
            ShowWarningText(false);
        }

        /// <summary>
        /// Remembers the dungeon and hands it to the scene; the list views are left unchanged.
        /// </summary>
        public void OnClickDungeonCell(DungeonVO dungeon)
        {
            scene.cri.Play(CriAtomHandler.SE.DUNGEON_MENU);
            this.dungeon = dungeon;
            scene.OnClickDungeonCell(dungeon);
            ShowWarningText(false);
        }

        /// <summary>
        /// Because region is cleared here, returning to the region list always drops the chosen
        /// region.
        /// </summary>
        public void ShowRegionList()
        {
            region = null;
            dungeonListView.Hide();
            regionDetailView.Hide();
            regionListView.Show();

            scene.SetHeader(dungeonTab, Scenes.Home.HomeScene.Load);
        }

        /// <summary>
        /// On region tabs the tab row is hidden and the header's back action returns to the region
        /// list. On other tabs the tab row shows and the back action loads the home scene.
        /// </summary>
        public void ShowDungeonList()
        {
            dungeon = null;

            regionListView.Hide();
            dungeonListView.Show();

            if (dungeonTab.region_flg)
            {
                tabView.SetActive(false);
                regionDetailView.Show();
                scene.SetHeader(dungeonTab, BackToRegionList);
            }
            else
            {
                tabView.SetActive(true);
                regionDetailView.Hide();
                scene.SetHeader(dungeonTab, Scenes.Home.HomeScene.Load);
            }
        }

        void ShowWarningText(bool isShow)
        {
            if (isShow)
            {
                warningText.text = WARNING_TEXT;
                warningText.SetActive(true);
            }
            else
            {
                warningText.text = string.Empty;
                warningText.SetActive(false);
            }
        }

        /// <summary>
        /// This is the header back action for region tabs: it forgets the region and its dungeons
        /// and restores the region list together with the tab row.
        /// </summary>
        void BackToRegionList()
        {
            region = null;
            dungeons = null;
            regionListView.Show();
            dungeonListView.Hide();
            regionDetailView.Hide();
            tabView.SetActive(true);
            scene.SetHeader(dungeonTab, Scenes.Home.HomeScene.Load);
        }

        public void ShowTab()
        {
            tabView.SetActive(true);
        }

        public void HideTab()
        {
            tabView.SetActive(false);
        }

        /// <summary>
        /// Hides every list and the tab row; the warning label and the stored selection are left as
        /// they are.
        /// </summary>
        public void Hide()
        {
            regionDetailView.Hide();
            regionListView.Hide();
            dungeonListView.Hide();
            HideTab();
        }
    }
}
