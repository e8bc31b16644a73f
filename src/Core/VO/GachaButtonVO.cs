using System;

namespace Core.VO
{
    /// <summary>
    /// A draw button of a gacha: how many it draws.
    /// </summary>
    [Serializable]
    public class GachaButtonVO
    {
        public int num;
    }
}
