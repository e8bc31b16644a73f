/*
 * Owns the character views of an episode and routes per-character commands to them. Init makes one
 * EpisodeCharaView per unit in the episode data. Each Do method fills a defaults dictionary from
 * the command's arguments, finds the character whose object name equals the target code, and calls
 * the matching EpisodeCharaView method. A missing character is logged, and the coroutine ends
 * without doing anything.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Core;
using System.Collections;

namespace Scenes.Episode
{
    public class EpisodeCharaStageView : BaseScript
    {
        [SerializeField]
        EpisodeCharaView originChara;

        /// <summary>
        /// Kept so DoWalk can reach the serif stage and DoEmote the emote sprites.
        /// </summary>
        EpisodeView view;

        List<EpisodeCharaView> charas;

        public void Init(EpisodeView view)
        {
            this.view = view;
            charas = new List<EpisodeCharaView>();
            foreach (var vo in view.vo.units)
            {
                // The template is deactivated before each AddPrefab call, so it is inactive when
                // passed in; each character is activated later by its own DoShow.
                originChara.Deactivate();
                var chara = AddPrefab<EpisodeCharaView>(originChara.gameObject);
                chara.Init(vo, view.assets);
                charas.Add(chara);
            }
        }

        public override void Dispose()
        {
            if (charas == null) return;

            foreach (var chara in charas)
            {
                GameObject.Destroy(chara.gameObject);
            }
            charas = null;
        }

        public void ResetAllEmotes()
        {
            foreach (var chara in charas)
            {
                chara.HideEmote();
            }
        }

        public IEnumerator DoShow(string targetCode, List<KeyValuePair<string, string>> args)
        {
            // A show command that leaves out a position places the character at index 0 for both x
            // and y.
            Dictionary<string,string> results = new Dictionary<string, string>()
            {
                {"x","0"},
                {"y","0"},
            };

            results = EpisodeUtil.ParseArgs(results, args);

            EpisodeCharaView chara = Chara(targetCode);
            if (chara == null)
            {
                Debug.LogError("chara not found in #DoShow: " + targetCode);
                yield break;
            }

            // Placement is synchronous, so this coroutine finishes in the same frame.
            chara.DoShow(results);
        }

        public IEnumerator DoMotion(string targetCode, List<KeyValuePair<string, string>> args)
        {
            Dictionary<string, string> results = new Dictionary<string, string>()
            {
                {"times","1"},
            };

            results = EpisodeUtil.ParseArgs(results, args);

            EpisodeCharaView chara = Chara(targetCode);
            if (chara == null)
            {
                Debug.LogError("chara not found in #DoMotion: " + targetCode);
                yield break;
            }

            // The first pair's value, not a named option, carries the motion label; for a first
            // pair k:v the label is v.
            chara.DoMotion(args[0].Value, results);
        }

        public IEnumerator DoWalk(string targetCode, List<KeyValuePair<string, string>> args)
        {
            Dictionary<string, string> options = new Dictionary<string, string>()
            {
                {"x","0"},
                {"time","0"},
            };

            options = EpisodeUtil.ParseArgs(options, args);

            EpisodeCharaView chara = Chara(targetCode);
            if (chara == null)
            {
                Debug.LogError("chara not found in #DoWalk: " + targetCode);
                yield break;
            }

            // The callback runs before DoWalk updates XIndex, so the serif stage is reset with the
            // starting column, not the toIndex passed in.
            yield return chara.DoWalk(options, (toIndex) => {
                view.serifStage.Reset(chara.XIndex);
            });
        }

        public IEnumerator DoEmote(string targetCode, List<KeyValuePair<string,string>> args)
        {
            Dictionary<string, string> options = new Dictionary<string, string>()
            {
                {"times","1"},
                {"bg","normal"},
            };

            options = EpisodeUtil.ParseArgs(options, args);

            EpisodeCharaView chara = Chara(targetCode);
            if (chara == null)
            {
                Debug.LogError("chara not found in #DoEmote: " + targetCode);
                yield break;
            }

            yield return chara.DoEmote(args[0].Value, options, view.EpisodeAssets);
        }

        public EpisodeCharaView Chara(string targetCode)
        {
            // Compares against the name that EpisodeCharaView.Init sets from the unit code;
            // returns null when nothing matches and the first character if codes repeat.
            return charas.FirstOrDefault(c => c.name == targetCode);
        }
    }
}
