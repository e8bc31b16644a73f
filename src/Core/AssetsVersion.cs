using Shared;

namespace Core
{
    /// <summary>
    /// The assets version whose download has finished.
    /// </summary>
    public class AssetsVersion : SavableSingleton<AssetsVersion>
    {
        public string version;
    }
}
