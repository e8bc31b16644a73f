/*
 * Plays full-screen cover transitions over the episode. Init registers a show handler and a hide
 * handler. Play parses a line into commands and runs each in order, waiting on each coroutine. The
 * line's target_code chooses one of four cover styles. Show resets the serif stage before its
 * opening animation, and hide plays the closing animation and then waits on
 * EpisodeView.ShowButtonBase.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Core.VO;
using Core;
using Shared;
using System.Collections;
using System;
using System.Text.RegularExpressions;

namespace Scenes.Episode
{
    public class EpisodeCoverView : BaseScript
    {
        EpisodeView view;

        Dictionary<string, Func<EpisodeLineVO, List<KeyValuePair<string, string>>, IEnumerator>> commandFunc;

        CanvasGroup Group
        {
            get { return GetComponent<CanvasGroup>(); }
        }

        Animator Anim
        {
            get { return GetComponent<Animator>(); }
        }

        public void Init(EpisodeView view)
        {
            this.view = view;
            commandFunc = new Dictionary<string, Func<EpisodeLineVO, List<KeyValuePair<string, string>>, IEnumerator>>()
            {
                {"show", DispatchShowCommand },
                {"hide", DispatchHideCommand }
            };
        }

        public IEnumerator Play(EpisodeLineVO vo)
        {
            var contents = EpisodeUtil.ParseLineContent(vo.content);

            foreach (var content in contents)
            {
                // ここで　{x:1,y:2} ⇒ x:1,y:2　の形になる
                var args = EpisodeUtil.ParseCommandContent(content);

                // x:1 の時は x を取る、 EndとかShowとかMotionとか
                var command = args.First().Key;
                if (command == null)
                {
                    Debug.LogError("Invalid command: " + content);
                    continue;
                }

                // A command other than "show" or "hide" makes the dictionary indexer throw
                // KeyNotFoundException.
                yield return commandFunc[command](vo, args);
            }
        }

        IEnumerator DispatchShowCommand(EpisodeLineVO vo, List<KeyValuePair<string, string>> args)
        {
            var animName = string.Empty;
            // Each target code maps to its own Start clip, e.g. "white" plays "WhiteStart"; an
            // unknown code is logged and nothing plays.
            switch (vo.target_code)
            {
                case "cloud":
                    animName = "CloudStart"; break;
                case "white":
                    animName = "WhiteStart"; break;
                case "black":
                    animName = "BlackStart"; break;
                case "common":
                    animName = "CommonStart"; break;
            }

            if (animName == string.Empty)
            {
                Debug.LogError("Invalid cover ctarget code: " + vo.target_code);
                yield break;
            }

            // The reset happens only on show and before the animation; hide leaves the serif stage
            // as it is.
            view.serifStage.ForceResetAll();

            Anim.Play(animName, 0);
            // One frame passes so the requested state is active before waiting on layer 0.
            yield return null;

            yield return new WaitForAnimation(Anim, 0, 1f);
        }

        IEnumerator DispatchHideCommand(EpisodeLineVO vo, List<KeyValuePair<string, string>> args)
        {
            var animName = string.Empty;
            // The same four codes map to End clips, e.g. "cloud" plays "CloudEnd".
            switch (vo.target_code)
            {
                case "cloud":
                    animName = "CloudEnd"; break;
                case "white":
                    animName = "WhiteEnd"; break;
                case "black":
                    animName = "BlackEnd"; break;
                case "common":
                    animName = "CommonEnd"; break;
            }

            if (animName == string.Empty)
            {
                Debug.LogError("Invalid cover ctarget code: " + vo.target_code);
                yield break;
            }

            Anim.Play(animName, 0);
            yield return null;

            yield return new WaitForAnimation(Anim, 0, 1f);

            // ShowButtonBase starts only after the closing animation has been waited on, and this
            // coroutine waits for it in turn.
            yield return view.ShowButtonBase();
        }
    }
}
