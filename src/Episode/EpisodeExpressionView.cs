/*
 * Plays one expression line of an episode by splitting its content into text pieces and command
 * pieces and running each piece in turn as a coroutine. Text pieces go to the serif stage, and
 * only the first text piece is flagged as the beginning. Command pieces are parsed into key/value
 * pairs, and the first key names the command, which is looked up in the table that Init fills.
 * Init must therefore run before Play. Each command handler passes the line's target_code and the
 * parsed pairs to the character stage, except wait, which only pauses.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Core;
using Core.VO;

namespace Scenes.Episode {
    public class EpisodeExpressionView : BaseScript {
        private EpisodeView View { get { return GetComponent<EpisodeView>(); } }

        /// <summary>
        /// Maps a command name to its coroutine handler. It is null until Init runs and is emptied
        /// by Dispose.
        /// </summary>
        Dictionary<string, System.Func<EpisodeLineVO, List<KeyValuePair<string, string>>, IEnumerator>> commandFunc;

        public void Init() {
            commandFunc = new Dictionary<string, System.Func<EpisodeLineVO, List<KeyValuePair<string, string>>, IEnumerator>>{
                { "show", DispatchShowCommand },
                { "wait", DispatchWaitCommand },
                { "motion", DispatchMotionCommand },
                { "walk", DispatchWalkCommand },
                { "emote", DispatchEmoteCommand },
            };
        }

        public override void Dispose() {
            if (commandFunc != null) commandFunc.Clear();
            base.Dispose();
        }

        public IEnumerator Play(EpisodeLineVO vo) {
            // Emotes are reset at the start of every line, before any command in it runs.
            View.charaStage.ResetAllEmotes();

            var contents = EpisodeUtil.ParseLineContent(vo.content);
            var beginning = true;

            foreach (var content in contents) {
                if (!EpisodeUtil.IsCommandContent(content)) {
                    yield return DispatchTextContent(vo, content, beginning);
                    // Later text pieces of the same line are not flagged as the beginning, so they
                    // add to the text already shown instead of replacing it.
                    beginning = false;
                } else {
                    var args = EpisodeUtil.ParseCommandContent(content);
                    // The first pair's key is the command name, and the whole list, including that
                    // first pair, is handed to the handler.
                    var command = args.First().Key;
                    // A null key is logged and skipped; an unknown command name makes the lookup
                    // below throw.
                    if (command == null) { Debug.LogError("Invalid command: " + content); continue; }
                    yield return commandFunc[command](vo, args);
                }
            }
        }


        IEnumerator DispatchTextContent(EpisodeLineVO vo, string content, bool beginning) {
            yield return View.serifStage.DoSerif(vo, content, beginning);
        }

        IEnumerator DispatchShowCommand(EpisodeLineVO vo, List<KeyValuePair<string, string>> args) {
            yield return View.charaStage.DoShow(vo.target_code, args);
        }

        IEnumerator DispatchWaitCommand(EpisodeLineVO vo, List<KeyValuePair<string, string>> args) {
            // WAIT は wait={seconds} のフォーマットで記述されるので、value を抽出.
            yield return new WaitForSeconds(float.Parse(args[0].Value, System.Globalization.CultureInfo.InvariantCulture));
        }

        IEnumerator DispatchMotionCommand(EpisodeLineVO vo, List<KeyValuePair<string, string>> args) {
            yield return View.charaStage.DoMotion(vo.target_code, args);
        }

        IEnumerator DispatchWalkCommand(EpisodeLineVO vo, List<KeyValuePair<string, string>> args) {
            yield return View.charaStage.DoWalk(vo.target_code, args);
        }

        IEnumerator DispatchEmoteCommand(EpisodeLineVO vo, List<KeyValuePair<string, string>> args) {
            yield return View.charaStage.DoEmote(vo.target_code, args);
        }
    }
}
