using Core.VO;

namespace Shared.Network.Auth
{
    /// <summary>
    /// What the access point told: the status of the service, the API host and the assets version.
    /// The access point's URL is the GAME_SERVER_URL environment variable.
    /// </summary>
    public class ServerConfig
    {
        static ServerConfig instance;

        public static ServerConfig Instance
        {
            get { return instance ?? (instance = new ServerConfig()); }
        }

        public static string AccessPointUrl
        {
            get { return System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://localhost:8080/"; }
        }

        public string host;
        public AccessPointVO.ApStatus apStatus;
        public string apMessage;
        public string assetsVersion;
        public string storeUrl;
        public Environment environment;

        public void SetAccessPoint(AccessPointVO vo)
        {
            host = vo.host;
            apStatus = vo.status;
            apMessage = vo.message;
            assetsVersion = vo.assets_version;
            storeUrl = vo.store_url;
            SetEnvironment(vo.environment);
        }

        /// <summary>
        /// Forgets the host and the assets version, so the next sign-in asks the access point again.
        /// </summary>
        public void Reset()
        {
            host = null;
            assetsVersion = null;
        }

        public void SetEnvironment(Environment environment)
        {
            this.environment = environment;
        }
    }
}
