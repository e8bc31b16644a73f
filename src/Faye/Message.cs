namespace Faye
{
    /// <summary>
    /// A message of the Bayeux protocol, carried in an Envelope.
    /// </summary>
    public class Message
    {
    }
}
