using System;

namespace Core.VO
{
    /// <summary>
    /// The battle a player is in.
    /// </summary>
    [Serializable]
    public class BattleVO
    {
    }
}
