/*
 * Shows a balloon with an achievement's description and first reward icon, plus a receive button
 * only when it is completed. Init must run first, because UpdateData reads sceneAssets for the
 * icon and Receive calls onUpdate. Receiving posts the shown achievement's code and hands the
 * server's next achievement to onUpdate rather than showing it, so the owner decides whether to
 * call Show, Toggle or UpdateData with it.
 */
using System;
using Core;
using Core.VO;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Home
{
    /// <summary>
    /// A balloon with the next achievement and its reward; a completed one can be received here,
    /// which brings the one after it.
    /// </summary>
    public class NextAchievementBalloon : BaseScript
    {
        [SerializeField]
        private GameObject balloon;
        [SerializeField]
        private Text description;
        [SerializeField]
        private Image rewardIcon;
        [SerializeField]
        private Button receiveButton;

        SceneAssets sceneAssets;
        Action<AchievementVO> onUpdate;
        AchievementVO achievement;

        void Awake()
        {
            balloon.SetActive(false);
        }

        public void Init(SceneAssets sceneAssets, Action<AchievementVO> onUpdate)
        {
            this.sceneAssets = sceneAssets;
            this.onUpdate = onUpdate;
            receiveButton.SetListener(Receive);
        }

        public void Show(AchievementVO vo)
        {
            UpdateData(vo);
            balloon.SetActive(vo != null);
        }

        public void Toggle(AchievementVO vo)
        {
            UpdateData(vo);
            // With a non-null vo an open balloon closes and a closed one opens; a null vo always
            // leaves it closed.
            balloon.SetActive(vo != null && !balloon.activeSelf);
        }

        public void UpdateData(AchievementVO vo)
        {
            achievement = vo;
            if (vo == null)
            {
                balloon.SetActive(false);
                return;
            }
            description.text = vo.description;
            // Only the first reward's icon is shown; an achievement with no rewards clears the
            // icon.
            rewardIcon.sprite = vo.rewards.Count > 0 ? sceneAssets.Find<Sprite>(vo.rewards[0].icon_path) : null;
            receiveButton.SetActive(vo.completed);
        }

        void Receive()
        {
            App.proxy.Post<AchievementListVO>("achievement/receive", "code", achievement.code)
                .Done(vo => onUpdate(vo.next_achievement))
                .Catch(App.layer.modal.ShowError);
        }
    }
}
