using System;

namespace Core.VO
{
    /// <summary>
    /// A draw button of a gacha.
    /// </summary>
    [Serializable]
    public class GachaButtonVO
    {
    }
}
