namespace Faye
{
    /// <summary>
    /// Decides when an Envelope's message is sent again.
    /// </summary>
    public class Scheduler
    {
    }
}
