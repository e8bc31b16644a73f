using System;

namespace Core.VO
{
    /// <summary>
    /// A notice from the operators.
    /// </summary>
    [Serializable]
    public class GameAlertVO
    {
        public bool display;
        public string message;
    }
}
