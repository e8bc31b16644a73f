/*
 * One speech or narration box that types text out character by character. DoSerif and DoNarrator
 * each show the box, play and wait for its background animation, and then append the content to
 * displayText. displayText is cleared only when beginning is true or on Reset. As a result,
 * several text pieces of one line build up in the same box.
 */
using UnityEngine;
using UnityEngine.UI;

using Core;
using Core.VO;

using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace Scenes.Episode {
    public class EpisodeSerifView : BaseScript {
        [SerializeField] Image serifBg;
        [SerializeField] Text serif;
        [SerializeField] Text unitName;

        string displayText;

        Animator Anim { get { return GetComponent<Animator>(); } }

        public void Init() {
            Reset();
        }

        public void Reset() {
            displayText = string.Empty;
            serif.text = displayText;
            serifBg.SetActive(false);
            gameObject.SetActive(false);
        }

        public IEnumerator DoSerif(EpisodeLineVO vo, string content, bool beginning, string unitName) {
            this.unitName.text = unitName;

            yield return PlaySerifBg(vo);
            // The text is cleared only after the background animation, so the old text stays
            // visible while the box animates and is replaced by the first typed character.
            if (beginning) displayText = string.Empty;
            yield return PlaySerif(content);
        }

        public IEnumerator DoNarrator(EpisodeLineVO vo, string content, bool beginning) {
            yield return PlayNarratorBg(vo);
            if (beginning) displayText = string.Empty;
            yield return PlaySerif(content);
        }

        IEnumerator PlaySerifBg(EpisodeLineVO vo) {
            serifBg.SetActive(true);
            gameObject.SetActive(true);
            Anim.Play("Normal", 0);
            yield return null;
            yield return new Shared.WaitForAnimation(Anim);
        }

        IEnumerator PlayNarratorBg(EpisodeLineVO vo) {
            serifBg.SetActive(true);
            gameObject.SetActive(true);
            // Unlike Normal, the Narrator state is restarted from time 0, so it replays even when
            // it is already playing.
            Anim.Play("Narrator", 0, 0);
            yield return null;
            yield return new Shared.WaitForAnimation(Anim);
        }

        IEnumerator PlaySerif(string content) {
            content = EpisodeUtil.NormalizeText(content);

            var chars = content.ToCharArray();
            var textLength = chars.Count();
            for (var i = 0; i < textLength; i++) {
                displayText += chars[i];
                serif.text = displayText;

                // The wait is shorter than a frame, so about one character appears per frame. For
                // example, a 60-character piece takes roughly 60 frames.
                yield return new WaitForSeconds(1f/240f); // 更新条件を満たすために数値を小さめに
            }
        }
    }
}
