using System;
using System.Collections.Generic;

namespace Core.VO
{
    /// <summary>
    /// The results of a draw, in order.
    /// </summary>
    [Serializable]
    public class GachaResultListVO
    {
        public List<GachaResultVO> results;
    }
}
