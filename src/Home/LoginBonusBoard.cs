/*
 * Runs one login bonus board. The static LoadAssets preloads the reward assets for all given
 * bonuses plus their board and title sprites. Init then sets up a single bonus: it fills the
 * reward list and looks those sprites up by path. The same title sprite goes to a higher and a
 * lower image, and ShowHigherTitle or ShowLowerTitle picks which one is visible. Show,
 * ShowWithAnimation, Hide, PressStamp and GetCellReceivedNow pass through to the reward list, so
 * Init should run before them.
 */
using System.Collections.Generic;
using System.Linq;
using Core.VO;
using Core;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Home
{
    public class LoginBonusBoard : BaseScript
    {
        [SerializeField]
        private LoginBonusRewardList _rewardList;

        [SerializeField]
        private GameObject _content;

        [SerializeField]
        private Image _higherTitle;

        [SerializeField]
        private Image _lowerTitle;

        [SerializeField]
        private Image _boardBg;

        private SceneAssets _sceneAssets;

        public static System.Collections.IEnumerator LoadAssets(List<LoginBonusVO> vos, SceneAssets sceneAssets)
        {
            // Rewards of every bonus are flattened into one list and loaded in a single call
            // before the sprites.
            yield return RewardVO.LoadAssets(sceneAssets, vos.SelectMany(l => l.rewards).ToList());
            yield return sceneAssets.Load(BuildSpriteAssetPaths(vos), typeof(Sprite));
        }

        private static List<string> BuildSpriteAssetPaths(List<LoginBonusVO> vos)
        {
            var paths = new List<string>();
            paths.AddRange(vos.Select(l => l.board_path));
            paths.AddRange(vos.Select(l => l.title_path));
            // Distinct loads shared paths once: two bonuses with the same board give three paths,
            // not four.
            return paths.Distinct().ToList();
        }

        /// <summary>
        /// The sprite lookups depend on LoadAssets having already loaded this bonus's board and
        /// title paths into the same scene assets.
        /// </summary>
        public void Init(LoginBonusVO vo, SceneAssets sceneAssets)
        {
            _sceneAssets = sceneAssets;
            _rewardList.Init(vo, sceneAssets);
            _boardBg.sprite = _sceneAssets.Find<Sprite>(vo.board_path);
            SetTitleSprite(_sceneAssets.Find<Sprite>(vo.title_path));
        }

        private void SetTitleSprite(Sprite sprite)
        {
            _lowerTitle.sprite = sprite;
            _higherTitle.sprite = sprite;
            // Each image is resized to the sprite's pixel size after the sprite is assigned, so
            // titles of different sizes are not stretched.
            _lowerTitle.SetNativeSize();
            _higherTitle.SetNativeSize();
        }

        public void Show()
        {
            _content.SetActive(true);
            _rewardList.Show();
        }

        public void ShowWithAnimation()
        {
            _content.SetActive(true);
            _rewardList.ShowWithAnimation();
        }

        public void Hide()
        {
            _content.SetActive(false);
            _rewardList.Hide();
        }

        public void ShowHigherTitle()
        {
            _higherTitle.SetActive(true);
            _lowerTitle.SetActive(false);
        }

        public void ShowLowerTitle()
        {
            _higherTitle.SetActive(false);
            _lowerTitle.SetActive(true);
        }

        public void PressStamp()
        {
            _rewardList.PressStamp();
        }

        public LoginBonusRewardCell GetCellReceivedNow()
        {
            return _rewardList.GetCellReceivedNow();
        }
    }
}
