namespace Shared.Network.Auth
{
    /// <summary>
    /// The user the server made for this device.
    /// </summary>
    public class Credential : SavableSingleton<Credential>
    {
        public string user_id;
        public string token;
    }
}
