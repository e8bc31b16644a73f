using UnityEngine;
using UnityEngine.UI;

namespace Shared
{
    /// <summary>
    /// A number shown up to a maximum, padded with zeros to the digits asked.
    /// </summary>
    public class Number : MonoBehaviour
    {
        [SerializeField] Text text;

        public void SetNum(int value, uint max = uint.MaxValue, int digits = 0)
        {
            var shown = value < 0 ? 0u : (uint)value;
            if (shown > max) shown = max;
            text.text = shown.ToString().PadLeft(digits, '0');
        }
    }
}
