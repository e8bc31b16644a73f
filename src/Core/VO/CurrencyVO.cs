/*
 * Holds the gold, silver and bronze currency amounts.
 */
using System;

namespace Core.VO
{
    [Serializable]
    public class CurrencyVO
    {
        public int gold;
        public int silver;
        public int bronze;
    }
}
