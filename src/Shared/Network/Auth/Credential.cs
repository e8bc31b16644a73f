namespace Shared.Network.Auth
{
    /// <summary>
    /// The user the server made for this device and its last session, kept like a browser keeps
    /// its cookie.
    /// </summary>
    public class Credential : SavableSingleton<Credential>
    {
        public string user_id;
        public string token;
        public string session;
    }
}
