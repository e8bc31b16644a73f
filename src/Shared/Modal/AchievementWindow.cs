/*
 * Opens at once, then fetches the next achievement and shows its description, enabling the receive
 * button only for a completed one. Receiving posts the code of the achievement last shown, then
 * redraws the window and passes the new next achievement to the caller's callback. A null
 * achievement blanks the text and disables the button.
 */
using System;
using Core;
using Core.VO;
using UnityEngine;
using UnityEngine.UI;

namespace Shared.Modal
{
    /// <summary>
    /// The next achievement; a completed one can be received, which brings the one after it.
    /// </summary>
    public class AchievementWindow : BaseWindow
    {
        [SerializeField] Text description;
        [SerializeField] Button receiveButton;

        AchievementVO achievement;

        public void Open(SceneAssets sceneAssets, Action<AchievementVO> onUpdateNextAchievement, Action onClose)
        {
            Open(onClose);
            App.proxy.Post<AchievementListVO>("achievement/list")
                .Done(vo => Show(vo.next_achievement))
                .Catch(App.layer.modal.ShowError);
            receiveButton.SetListener(() =>
            {
                // achievement is the one last passed to Show, and the button stays disabled while
                // that is null.
                App.proxy.Post<AchievementListVO>("achievement/receive", "code", achievement.code)
                    .Done(vo =>
                    {
                        Show(vo.next_achievement);
                        onUpdateNextAchievement(vo.next_achievement);
                    })
                    .Catch(App.layer.modal.ShowError);
            });
        }

        void Show(AchievementVO vo)
        {
            achievement = vo;
            description.text = vo == null ? string.Empty : vo.description;
            receiveButton.SetInteractable(vo != null && vo.completed);
        }
    }
}
