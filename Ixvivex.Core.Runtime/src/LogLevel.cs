namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// The levels of the platform's loggers, from the most verbose to none.
    /// </summary>
    public enum LogLevel
    {
        All,
        Debug,
        Info,
        Warn,
        Error,
        Fatal,
        Off
    }
}
