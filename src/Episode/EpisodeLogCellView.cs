/*
 * Fills one row of the episode log. A row whose unit name is empty is drawn as narration, and any
 * other row is drawn as a speaker line with a name and an icon.
 */
using UnityEngine;
using UnityEngine.UI;

using Shared;


namespace Scenes.Episode {
    public class EpisodeLogCellView : TableViewCell<EpisodeLogInfo> {
        [SerializeField] GameObject serifBase;
        [SerializeField] Text serif;
        [SerializeField] Text unitName;
        [SerializeField] Image unitIcon;

        [SerializeField] GameObject narratorBase;
        [SerializeField] Text narrator;

        public override void UpdateContent(EpisodeLogInfo itemData) {
            // Only an exact empty string counts as narration. A null unitName takes the speaker
            // branch.
            if (itemData.unitName == string.Empty) {
                serifBase.SetActive(false);
                narratorBase.SetActive(true);
                narrator.text = itemData.text;
                // The speaker fields are blanked so that a cell which earlier showed a speaker
                // keeps no old name, text or icon.
                serif.text = string.Empty;
                unitName.text = string.Empty;
                unitIcon.sprite = null;
            } else {
                serifBase.SetActive(true);
                narratorBase.SetActive(false);
                narrator.text = itemData.text;
                serif.text = itemData.text;
                unitName.text = itemData.unitName;
                unitIcon.sprite = itemData.unitIcon;
            }
        }
    }
}
