namespace Ixvivex.Core.Runtime.Internal
{
    /// <summary>
    /// The platform's command-line options, as parsed from the arguments the program was started
    /// with.
    /// </summary>
    public interface ICommandLineArguments
    {
        /// <summary>
        /// False when an argument was not understood; the usage then tells the allowed ones.
        /// </summary>
        bool Succeeded { get; }

        string GetUsage();

        bool IsHelpDefined { get; }

        bool IsVersionDefined { get; }

        bool IsEnvironmentDefined { get; }

        bool IsQuitDefined { get; }

        bool IsDebugDefined { get; }

        bool IsCleanCacheDefined { get; }

        bool IsCleanPreferencesDefined { get; }

        bool IsCleanAllDefined { get; }

        bool IsSplashDefined { get; }

        bool IsNoSplashDefined { get; }
    }
}
