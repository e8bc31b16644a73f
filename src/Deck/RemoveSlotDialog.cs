/*
 * Shows a dialog whose toggles all reset to on, and on the decide button passes the first two
 * toggle states to the deck view's slot removal, then hides itself.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Deck
{
    public class RemoveSlotDialog : MonoBehaviour
    {
        [SerializeField]
        private List<Toggle> toggles;

        [SerializeField]
        private Button decideButton;

        public void Show(DeckView deckView)
        {
            gameObject.SetActive(true);

            // Choices from an earlier opening do not carry over.
            toggles.ForEach(t => t.isOn = true);
            decideButton.SetListener(() => Decide(deckView));
        }

        public void Decide(DeckView deckView)
        {
            var result = toggles.Select(t => t.isOn).ToList();
            // Needs at least two toggles, and their list order decides which argument each fills.
            deckView.RemoveAllFromSlots(result[0], result[1]);

            Hide();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
