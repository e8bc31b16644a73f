using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Deck
{
    /// <summary>
    /// A deck's unit slots and weapon slots.
    /// </summary>
    public class DeckView : MonoBehaviour
    {
        [SerializeField] List<Image> unitSlots;
        [SerializeField] List<Image> weaponSlots;

        /// <summary>
        /// Empties the unit slots, the weapon slots, or both.
        /// </summary>
        public void RemoveAllFromSlots(bool units, bool weapons)
        {
            if (units) unitSlots.ForEach(slot => slot.sprite = null);
            if (weapons) weaponSlots.ForEach(slot => slot.sprite = null);
        }
    }
}
