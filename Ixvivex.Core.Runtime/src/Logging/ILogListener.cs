namespace Ixvivex.Core.Runtime.Logging
{
    /// <summary>
    /// Receives the messages logged by the platform.
    /// </summary>
    public interface ILogListener
    {
        void OnMessageLogged(object sender, LogEventArgs args);
    }
}
