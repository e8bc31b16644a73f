/*
 * Keeps the episode's log. Each expression line's text is appended as an entry and the list is
 * refreshed, and tapping the panel's own button hides it. Init must run before Add, since it sets
 * the view and creates the empty list.
 */
using UnityEngine;
using UnityEngine.UI;

using Core;
using Core.VO;

using System.Collections.Generic;

namespace Scenes.Episode {
    public class EpisodeLogView : BaseScript {
        [SerializeField] EpisodeLogListView listView;

        EpisodeView view;
        List<EpisodeLogInfo> tableData;

        Button button { get { return GetComponent<Button>(); } }

        public void Init(EpisodeView view) {
            this.view = view;
            button.SetListener(Hide);
            tableData = new List<EpisodeLogInfo>();
        }

        public void Show() {
            SetActive(true);
        }

        public void Hide() {
            SetActive(false);
        }

        public void Add(EpisodeLineVO vo) {
            var text = EpisodeUtil.NormalizeText(EpisodeUtil.ExtractText(vo.content));
            // A line whose extracted text is empty adds no entry and does not refresh the list.
            if (text != string.Empty) {
                var chara = view.charaStage.Chara(vo.target_code);
                // A target with no character on stage is logged as narration, without a name or an
                // icon.
                if (chara == null) {
                    tableData.Add(new EpisodeLogInfo(text));
                } else {
                    tableData.Add(new EpisodeLogInfo(text, chara.vo.unit_name, view.assets.Find<Sprite>(chara.vo.icon_path)));
                }
                listView.Refresh(tableData);
            }
        }
    }
}
