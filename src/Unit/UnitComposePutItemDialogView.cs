/*
 * Writes the chosen item's name into the dialog, clears it on removal, and Show only activates the
 * view; nothing here hides it again.
 */
using Core;
using Core.VO;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Unit
{
    /// <summary>
    /// The item chosen to compose with.
    /// </summary>
    public class UnitComposePutItemDialogView : BaseScript
    {
        [SerializeField] Text itemName;

        public void PutItem(ItemVO itemVO)
        {
            itemName.text = itemVO.name;
        }

        public void RemoveItem()
        {
            itemName.text = string.Empty;
        }

        public void Show()
        {
            SetActive(true);
        }
    }
}
