using System;

namespace Core.VO
{
    /// <summary>
    /// The access point's answer: the status of the service, the API host and the assets version.
    /// </summary>
    [Serializable]
    public class AccessPointVO
    {
        public enum ApStatus
        {
            Normal,
            Error,
            Expired,
            Maintenance,
        }

        public ApStatus status;
        public string message;
        public string host;
        public string assets_version;
        public string store_url;
        public Environment environment;
    }
}
