/*
 * Turns a uint-packed colour into a Unity Color.
 */
using UnityEngine;

namespace Core
{
    public static class ColorExtensions
    {
        /// <summary>
        /// A colour packed as 0xRRGGBBAA.
        /// </summary>
        public static Color ToColor(this uint rgba)
        {
            // Each byte scales to 0..1, so 0xFF8000FF gives (1, 0.502, 0, 1).
            return new Color(((rgba >> 24) & 0xff) / 255f, ((rgba >> 16) & 0xff) / 255f, ((rgba >> 8) & 0xff) / 255f, (rgba & 0xff) / 255f);
        }
    }
}
