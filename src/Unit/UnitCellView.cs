using Core;
using Core.VO;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Unit
{
    /// <summary>
    /// A unit's face and the value its list is sorted by.
    /// </summary>
    public class UnitCellView : BaseScript
    {
        [SerializeField] Image face;
        [SerializeField] Text sortValue;

        public void SetData(UnitVO unitVO, Sprite icon, SortType sortType)
        {
            face.sprite = icon;
            switch (sortType)
            {
                case SortType.Level:
                    sortValue.text = "Lv." + unitVO.level;
                    break;
            }
        }
    }
}
