namespace Shared.Modal
{
    /// <summary>
    /// The settings window.
    /// </summary>
    public class SystemConfigWindow : BaseWindow
    {
    }
}
