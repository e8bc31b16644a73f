using Shared.Network.Auth;

namespace Shared.Utils
{
    /// <summary>
    /// Web pages of the game, beside its access point.
    /// </summary>
    public static class URLUtil
    {
        public static string GetTerms()
        {
            return ServerConfig.AccessPointUrl + "web/terms";
        }

        public static string GetInformation()
        {
            return ServerConfig.AccessPointUrl + "web/information";
        }
    }
}
