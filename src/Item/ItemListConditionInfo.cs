using System.Collections.Generic;
using Core.VO;

namespace Scenes.Item
{
    /// <summary>
    /// The filter of an item list: the attribute types shown; none listed shows every item.
    /// </summary>
    public class ItemListConditionInfo
    {
        public List<int> attribute_types = new List<int>();

        public bool IsMatch(ItemVO itemVO)
        {
            return attribute_types.Count == 0 || attribute_types.Contains(itemVO.attribute_type);
        }
    }
}
