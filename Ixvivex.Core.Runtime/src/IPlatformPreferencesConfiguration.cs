/*
 * Preferences settings: a path and whether preferences are enabled.
 */
namespace Ixvivex.Core.Runtime
{
    public interface IPlatformPreferencesConfiguration
    {
        string Path { get; }

        bool Enabled { get; }
    }
}
