/*
 * Creates one background view per asset name of the episode and switches among them as background
 * lines play. Init must run before Play, since it builds both the view list and the command table.
 * Play splits a line into commands and runs each in order, waiting on each coroutine.
 */
using System.Collections.Generic;
using UnityEngine;
using Core.VO;
using System.Collections;
using Core;
using System.Linq;
using System;

namespace Scenes.Episode
{
    public class EpisodeBgStageView : BaseScript
    {
        [SerializeField]
        EpisodeBgView originBg;

        List<EpisodeBgView> bgs;

        Dictionary<string, Func<EpisodeLineVO, List<KeyValuePair<string,string>>, IEnumerator>> commandFunc;

        public void Init(EpisodeView view)
        {
            bgs = new List<EpisodeBgView>();
            foreach (var bgName in view.vo.BgAssetNames)
            {
                // EpisodeBgView.Init names the new view after its asset, which is what
                // DispatchShowCommand compares with vo.BgPath.
                var bg = AddPrefab<EpisodeBgView>(originBg.gameObject);
                bg.Init(bgName, view.assets);
                bgs.Add(bg);
            }

            commandFunc = new Dictionary<string, Func<EpisodeLineVO, List<KeyValuePair<string, string>>, IEnumerator>>()
            {
                {"show", DispatchShowCommand },
            };
        }

        public override void Dispose()
        {
            // A null list means Init never ran or Dispose already ran, so a repeat call does
            // nothing.
            if (bgs == null) return;

            foreach (var bg in bgs)
            {
                GameObject.Destroy(bg.gameObject);
            }
            bgs = null;
            base.Dispose();
        }

        public IEnumerator Play(EpisodeLineVO vo)
        {
            var contents = EpisodeUtil.ParseLineContent(vo.content);

            foreach (var content in contents)
            {
                var args = EpisodeUtil.ParseCommandContent(content);

                // The first key names the command, e.g. "{show:1}" gives "show"; only "show" is
                // registered, and any other name makes the indexer below throw
                // KeyNotFoundException.
                var command = args.First().Key;
                if (command == null)
                {
                    Debug.LogError("Invalid command: " + content);
                    continue;
                }

                yield return commandFunc[command](vo, args);
            }
        }

        IEnumerator DispatchShowCommand(EpisodeLineVO vo, List<KeyValuePair<string, string>> args)
        {
            foreach (var bg in bgs)
            {
                // Matching views are shown and all others hidden; if no name equals vo.BgPath,
                // every background ends up hidden.
                if (bg.name == vo.BgPath)
                {
                    bg.ShowImmediately();
                }
                else
                {
                    bg.Deactivate();
                }
            }
            yield break;
        }
    }
}
