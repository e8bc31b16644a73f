/*
 * Runs an episode script. Init wires up the stages, buttons, log and reward modal. Play asks the
 * episode for the batch of lines at currentIndex and starts one coroutine per line, and
 * WaitParallelCoroutines waits for all of them before FinishLine advances currentIndex. A batch of
 * more than one line, or a single line that is not an expression line, moves straight on;
 * otherwise the next button waits for a tap. When no lines remain, or the skip dialog confirms,
 * Finish shows the reward modal once if there is a reward, then calls the caller's onFinish.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using System.Linq;
using System.Collections;
using System.Collections.Generic;

using Core;
using Core.VO;

using Config;

using Object = System.Object;

namespace Scenes.Episode {
    public class EpisodeView : BaseScript {
        /// <summary>
        /// Six horizontal positions, symmetric around 0, ordered from far left to far right.
        /// </summary>
        public static readonly List<float> CharaXs = new List<float> { -900f, -458f, -190f, 190f, 458f, 900f };
        public static readonly List<float> CharaYs = new List<float> { -220f, -220f, -220f };

        [SerializeField] public EpisodeBgStageView bgStage;
        [SerializeField] public EpisodeCharaStageView charaStage;
        [SerializeField] public EpisodeSerifStageView serifStage;
        [SerializeField] public EpisodeCoverView cover;
        [SerializeField] EpisodeHeadingView heading;
        [SerializeField] Button nextBtn;
        [SerializeField] GameObject buttonBase;
        [SerializeField] Button skipButton;
        [SerializeField] EpisodeSkipDialog skipDialog;
        [SerializeField] Button logButton;
        [SerializeField] EpisodeLogView logView;
        [SerializeField] Text title;
        [SerializeField] EpisodeRewardView rewardView;

        [HideInInspector]
        public EpisodeVO vo;
        [HideInInspector]
        public SceneAssets assets;

        [HideInInspector]
        public List<EpisodeLineVO> lines;
        [HideInInspector]
        public RewardVO reward;

        /// <summary>
        /// Called when the episode is over, after the reward modal if there is one.
        /// </summary>
        System.Action onFinish;
        /// <summary>
        /// Index of the next unplayed line in the episode. Only FinishLine advances it.
        /// </summary>
        int currentIndex;
        /// <summary>
        /// Coroutines of the batch now playing. A new list is made for each batch.
        /// </summary>
        List<Coroutine> cos;

        public EpisodeAssets EpisodeAssets { get { return GetComponent<EpisodeAssets>(); } }
        EpisodeExpressionView expression { get { return GetComponent<EpisodeExpressionView>(); } }

        public void Init(EpisodeResVO vo, SceneAssets assets, System.Action onFinish) {
            this.vo = vo.episode;
            // A reward whose content_type is None counts as no reward, and the reward screen is
            // skipped.
            if (vo.reward != null
                && vo.reward.content_type != RewardType.None) {
                reward = vo.reward;
            } else {
                reward = null;
            }
            this.assets = assets;
            this.onFinish = onFinish;

            bgStage.Init(this);
            charaStage.Init(this);
            serifStage.Init(this);
            cover.Init(this);
            heading.Init(this);

            EpisodeAssets.Init();
            expression.Init();

            nextBtn.SetListener(OnClickNext);

            skipButton.SetListener(() => {
                skipDialog.Show();
            });
            skipButton.SetActive(true);

            skipDialog.Init(() => {
                // Stopping every coroutine on this object halts the running batch before Finish
                // starts the reward modal.
                StopAllCoroutines();
                Finish();
            });


            title.text = this.vo.title;

            logButton.SetListener(OnClickLog);
            logView.Init(this);

            // Tapping the reward modal calls Finish again. By then Played is true, so that call
            // reaches onFinish.
            rewardView.Init(this, () => {
                Finish();
            });
        }

        public override void Dispose() {
            bgStage.Dispose();
            expression.Dispose();
            base.Dispose();
        }

        public void Play() {

            lines = vo.CurrentLines(currentIndex);
            // An empty batch means the script has ended.
            if (lines.Count == 0) {
                Finish();
                return;
            }

            // The next button is hidden while a batch plays, so a tap cannot start a second batch
            // on top of it.
            nextBtn.SetActive(false);

            StartCoroutine(PlayInternal());
        }

        IEnumerator PlayInternal() {
            cos = new List<Coroutine>();
            foreach (var line in lines) {
                // All lines of the batch start at once and play in parallel.
                cos.Add(StartCoroutine(PlayLine(line)));
            }

            yield return WaitParallelCoroutines();
        }

        IEnumerator WaitParallelCoroutines() {
            var finished = 0;
            foreach (var co in cos) {
                // Each wrapper waits for one line and then bumps the shared counter. For example,
                // with three lines, finished reaches 3 when the last line ends.
                StartCoroutine(WaitPlayLineCoroutine(co, () => {
                    finished++;
                }));
            }
            yield return new WaitWhile(() => finished < cos.Count);
            FinishLine();
        }


        IEnumerator WaitPlayLineCoroutine(Coroutine co, System.Action onFinish) {
            yield return co;
            onFinish();
        }

        /// <summary>
        /// A line can match several kinds. The kinds run in this fixed order, each finishing before
        /// the next starts.
        /// </summary>
        IEnumerator PlayLine(EpisodeLineVO vo) {
            // 表情エディタ行
            if (vo.IsExpressionLine) yield return PlayExpression(vo);

            // 見出し行
            if (vo.IsTitleLine) yield return PlayTitle(vo);

            // 背景行
            if (vo.IsBgLine) yield return PlayBg(vo);

            // エピソードカバー
            if (vo.IsCoverLine) yield return PlayCover(vo);

            // 間奏
            if (vo.IsInterludeLine) yield return PlayInterlude(vo);

            // BGM行
            if (vo.IsBgmLine) yield return PlayBgm(vo);
        }

        IEnumerator PlayExpression(EpisodeLineVO vo) {
            // The log button appears from the first expression line on.
            if (!logButton.IsActive()) logButton.SetActive(true);
            logView.Add(vo);
            yield return expression.Play(vo);
        }

        IEnumerator PlayTitle(EpisodeLineVO vo) {
            yield return heading.ShowTitle(vo);
        }

        IEnumerator PlayBg(EpisodeLineVO vo) {
            yield return bgStage.Play(vo);
        }

        IEnumerator PlayCover(EpisodeLineVO vo) {
            yield return cover.Play(vo);
        }

        IEnumerator PlayInterlude(EpisodeLineVO vo) {
            yield return heading.ShowInterlude(vo);
        }

        IEnumerator PlayBgm(EpisodeLineVO vo) {
            // The cue is started and the method returns after one frame, without waiting for the
            // music.
            App.cri.bgm.CueSheetPlay(vo.content, true);
            yield return null;
        }

        /// <summary>
        /// Plays the button base's Start animation only when the base is inactive, then holds for
        /// 0.16 seconds. Calls made while it is active do nothing.
        /// </summary>
        public IEnumerator ShowButtonBase() {
            if (!buttonBase.activeSelf) {
                buttonBase.SetActive(true);
                var anim = buttonBase.GetComponent<Animator>();
                anim.Play("Start");
                yield return null;
                yield return new Shared.WaitForAnimation(anim);
                yield return new WaitForSeconds(0.16f);
            }
        }

        void FinishLine() {
            // Example: a batch of 3 lines started at index 10 moves currentIndex to 13.
            currentIndex += cos.Count;

            var parallel = cos.Count > 1;
            foreach (var co in cos) {
                if (co != null) {
                    StopCoroutine(co);
                }
            }

            if (parallel) {
                // 並列行処理だったならそのまま次行を開始する.
                Play();
            } else if (IsAutoLine(lines.Last())) {
                Play();
            } else {
                nextBtn.SetActive(true);
            }
        }

        /// <summary>
        /// Only expression lines wait for the next button. Every other kind of line advances on its
        /// own.
        /// </summary>
        bool IsAutoLine(EpisodeLineVO vo) {
            if (vo.IsExpressionLine) {
                return false;
            } else {
                return true;
            }
        }

        void OnClickNext() {
            Play();
        }

        void OnClickLog() {
            logView.Show();
        }

        void Finish() {
            // The reward modal is shown at most once. Its tap calls Finish again, which then
            // reaches onFinish.
            if (reward != null && !rewardView.Played) {
                StartCoroutine(rewardView.Play());
            } else {
                onFinish();
            }
        }
    }
}
