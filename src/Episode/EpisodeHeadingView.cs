/*
 * Shows a heading for title and interlude lines. It clears any serif on screen, puts the line's
 * content into the text, plays the Start animation and hides itself once that animation ends. Init
 * must be given the owning EpisodeView first, because both methods reach the serif stage through
 * it.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using Core;
using Core.VO;

namespace Scenes.Episode {
    public class EpisodeHeadingView : BaseScript {
        [SerializeField] Text text;

        EpisodeView view;

        Animator Anim { get { return GetComponent<Animator>(); } }

        public void Init(EpisodeView view) {
            this.view = view;
        }

        public IEnumerator ShowTitle(EpisodeLineVO vo) {
            // 字幕など再生中の演出をキャンセルする.
            view.serifStage.ForceResetAll();

            SetActive(true);
            text.text = vo.content;
            Anim.Play("Start", 0);
            // One frame is yielded so the Play call has taken effect before WaitForAnimation
            // starts watching the Animator.
            yield return null;
            yield return new Shared.WaitForAnimation(Anim);
            SetActive(false);
        }

        public IEnumerator ShowInterlude(EpisodeLineVO vo) {
            // 字幕など再生中の演出をキャンセルする.
            view.serifStage.ForceResetAll();

            SetActive(true);
            text.text = vo.content;
            Anim.Play("Start", 0);
            yield return null;
            yield return new Shared.WaitForAnimation(Anim);
            SetActive(false);
        }
    }
}
