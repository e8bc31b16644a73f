/*
 * Routes each text piece to a speech box. When the line's target has no character on stage, every
 * speaker box is cleared and the narrator box is used. Otherwise the box at the character's XIndex
 * is used. Positions 1 and 2 form a pair, as do 3 and 4, so showing one box of a pair clears and
 * hides its partner. Positions 0 and 5 leave the other boxes alone. ForceResetAll clears every box
 * at once, for example before a heading.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Core;
using Core.VO;

namespace Scenes.Episode {
    public class EpisodeSerifStageView : BaseScript {
        /// <summary>
        /// Indexed directly by a character's XIndex. Null slots are skipped by Init, Reset and
        /// ResetAllSerif.
        /// </summary>
        [SerializeField] List<EpisodeSerifView> serifBases;
        [SerializeField] EpisodeSerifView narratorBase;

        EpisodeView view;
        string displayText;

        public void Init(EpisodeView view) {
            this.view = view;
            foreach (var serif in serifBases) {
                if (serif != null) serif.Init();
            }
            narratorBase.Init();
        }

        public void ForceResetAll() {
            ResetAllSerif();
            ResetNarrator();
        }

        public void Reset(int index) {
            if (serifBases[index] != null) serifBases[index].Reset();
        }

        void ResetAllSerif() {
            foreach (var serif in serifBases) {
                if (serif != null) serif.Reset();
            }
        }

        void ResetNarrator() {
            narratorBase.Reset();
        }

        /// <summary>
        /// Example: a speaker at index 3 resets and hides box 4 before box 3 starts typing, so at
        /// most one box of each pair is visible.
        /// </summary>
        void ChangeOtherSerifs(int xIndex) {
            switch (xIndex) {
                case 0:
                    // do nothing
                    break;
                case 1:
                    serifBases[2].Reset();
                    serifBases[2].SetActive(false);
                    break;
                case 2:
                    serifBases[1].Reset();
                    serifBases[1].SetActive(false);
                    break;
                case 3:
                    serifBases[4].Reset();
                    serifBases[4].SetActive(false);
                    break;
                case 4:
                    serifBases[3].Reset();
                    serifBases[3].SetActive(false);
                    break;
                case 5:
                    // do nothing
                    break;
                default:
                    break;
            }
        }

        public IEnumerator DoSerif(EpisodeLineVO vo, string content, bool beginning) {
            var chara = view.charaStage.Chara(vo.target_code);
            if (chara == null) {
                // Narration replaces all speaker boxes, so none of their text stays on screen.
                ResetAllSerif();
                yield return narratorBase.DoNarrator(vo, content, beginning);
            } else {
                // The narrator box is hidden but not reset, so its typed text is kept until the
                // next narration with beginning set.
                narratorBase.SetActive(false);
                ChangeOtherSerifs(chara.XIndex);
                yield return serifBases[chara.XIndex].DoSerif(vo, content, beginning, chara.vo.unit_name);
            }
        }
    }
}
