namespace Ixvivex.Core.Runtime.Logging
{
    /// <summary>
    /// The configuration of a logger (extension of <c>ixvivex.core.runtime.loggers</c>).
    /// </summary>
    public interface ILoggerConfiguration : IConfigurationElement
    {
        string Repository { get; }

        string Name { get; }

        LogLevel Threshold { get; }
    }
}
