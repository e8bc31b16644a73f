using System.Collections.Generic;
using System.Linq;

namespace Jalriren.Cri
{
    /// <summary>
    /// Volumes of the CRI sound categories.
    /// </summary>
    public static class CriUtil
    {
        static readonly string[] categories = { "Master", "BGM", "SE", "Voice" };

        public static void SetVolume(float master, float bgm, float se, float voice)
        {
            var volumes = new[] { master, bgm, se, voice };
            for (var i = 0; i < categories.Length; i++) CriAtomExCategory.SetVolume(categories[i], volumes[i]);
        }

        /// <summary>
        /// The volume of each category by name.
        /// </summary>
        public static Dictionary<string, float> GetCategoriesInfo()
        {
            return categories.ToDictionary(name => name, CriAtomExCategory.GetVolume);
        }
    }
}
