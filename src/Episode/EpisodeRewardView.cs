/*
 * Shows the episode's reward modal. Init fills the chip icon, title and serif from the episode.
 * When there is no reward, Init sets Played to true at once, so EpisodeView.Finish skips the
 * modal. Play shows the modal, marks it played and waits for the Start animation, and tapping the
 * modal calls the finish callback.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using Core;
using Core.VO;

namespace Scenes.Episode {
    public class EpisodeRewardView : BaseScript {
        [SerializeField] Image chipIcon;
        [SerializeField] Text title;
        [SerializeField] Text rewardSerif;
        [SerializeField] RewardCellView reward;

        Button Modal { get { return GetComponent<Button>(); } }
        Animator Anim { get { return GetComponent<Animator>(); } }

        public bool Played { get; private set; }

        public void Init(EpisodeView view, System.Action onFinish) {
            SetActive(false);
            Modal.SetListener(() => {
                onFinish();
            });
            chipIcon.sprite = view.assets.Find<Sprite>(view.vo.RewardChipIconName);
            title.text = view.vo.title;
            // The episode's reward serif is appended after whatever text the label already holds.
            rewardSerif.text = rewardSerif.text + view.vo.reward_serif;

            if (view.reward != null) {
                Played = false;
                reward.Init(view.reward, view.assets.Find<Sprite>(view.reward.icon_path));
            } else {
                Played = true;
            }
        }

        public IEnumerator Play() {
            SetActive(true);
            // Played is set before the animation runs, so a later Finish from the modal tap goes
            // straight to onFinish instead of showing the modal again.
            Played = true;
            Anim.Play("Start", 0);
            yield return null;
            yield return new Shared.WaitForAnimation(Anim);
        }
    }
}
