/*
 * Logging settings: default file and console output switches, a threshold LogLevel, a path and an
 * on/off switch.
 */
namespace Ixvivex.Core.Runtime
{
    public interface IPlatformLoggingConfiguration
    {
        bool UseDefaultFileLogging { get; }

        bool UseDefaultConsoleLogging { get; }

        bool ConfigureDefaults { get; }

        LogLevel Threshold { get; }

        bool Debug { get; }

        string Path { get; }

        bool Enabled { get; }
    }
}
