namespace Vellalia.Core.Logging
{
    /// <summary>
    /// Severity levels from least to most severe, numbered 0 to 4 by default. Log.Handle switches
    /// on these values.
    /// </summary>
    public enum LogLevel
    {
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }
}
