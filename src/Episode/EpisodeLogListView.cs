/*
 * Defines the data for one log entry and the table that lists the entries. Every row gets a fixed
 * height of 170.
 */
using Shared;

using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

namespace Scenes.Episode {
    public class EpisodeLogInfo {
        public string text;
        public string unitName;
        public Sprite unitIcon;

        /// <summary>
        /// Leaving unitName at its default empty string marks the entry as narration for
        /// EpisodeLogCellView.
        /// </summary>
        public EpisodeLogInfo(string text, string unitName = "", Sprite unitIcon = null) {
            this.text = text;
            this.unitName = unitName;
            this.unitIcon = unitIcon;
        }
    }

    public class EpisodeLogListView : TableViewController<EpisodeLogInfo> {
        public void Refresh(List<EpisodeLogInfo> tableData) {
            // The caller's list object itself is stored, so entries added to it later appear at
            // the next Refresh.
            this.tableData = tableData;
            inverse = true;
            UpdateContents(true);
        }

        protected override float CellHeightAtIndex(int index) {
            return 170f;
        }
    }
}
