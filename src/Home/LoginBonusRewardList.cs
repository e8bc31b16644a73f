using System.Collections.Generic;
using Core;
using Core.VO;
using UnityEngine;

namespace Scenes.Home
{
    /// <summary>
    /// The days of a login bonus board, a cell each.
    /// </summary>
    public class LoginBonusRewardList : BaseScript
    {
        [SerializeField]
        private LoginBonusRewardCell cellBase;

        readonly List<LoginBonusRewardCell> cells = new List<LoginBonusRewardCell>();
        LoginBonusVO vo;

        Animator Anim
        {
            get { return GetComponent<Animator>(); }
        }

        /// <summary>
        /// The days before today's, when today's was received now, show their stamp already.
        /// </summary>
        public void Init(LoginBonusVO vo, SceneAssets sceneAssets)
        {
            this.vo = vo;
            cellBase.SetActive(false);
            RemoveAll();
            cells.Clear();
            var stamped = vo.received_now ? vo.days - 1 : vo.days;
            for (var i = 0; i < vo.rewards.Count; i++)
            {
                var cell = AddPrefab<LoginBonusRewardCell>(cellBase.gameObject);
                cell.SetActive(true);
                cell.Init(i + 1, sceneAssets.Find<Sprite>(vo.rewards[i].icon_path), i < stamped);
                cells.Add(cell);
            }
        }

        public void Show()
        {
            SetActive(true);
        }

        public void ShowWithAnimation()
        {
            SetActive(true);
            Anim.Play("Show");
        }

        public void Hide()
        {
            SetActive(false);
        }

        public void PressStamp()
        {
            var cell = GetCellReceivedNow();
            if (cell != null) cell.PressStamp();
        }

        /// <summary>
        /// The cell of the day received now; null when none was.
        /// </summary>
        public LoginBonusRewardCell GetCellReceivedNow()
        {
            return vo.received_now && vo.days > 0 && vo.days <= cells.Count ? cells[vo.days - 1] : null;
        }
    }
}
