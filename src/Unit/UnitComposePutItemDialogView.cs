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

        public ItemVO itemVO { get; private set; }

        public void PutItem(ItemVO itemVO)
        {
            this.itemVO = itemVO;
            itemName.text = itemVO.name;
        }

        public void RemoveItem()
        {
            itemVO = null;
            itemName.text = string.Empty;
        }

        public void Show()
        {
            SetActive(true);
        }
    }
}
