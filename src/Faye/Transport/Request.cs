namespace Faye.Transport
{
    /// <summary>
    /// A request a transport has sent.
    /// </summary>
    public class Request
    {
    }
}
