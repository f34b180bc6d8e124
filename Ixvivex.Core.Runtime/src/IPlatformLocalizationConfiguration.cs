/*
 * Localization settings of the platform: a debug switch, user-override use, localizability and the
 * culture.
 */
using System.Globalization;

namespace Ixvivex.Core.Runtime
{
    public interface IPlatformLocalizationConfiguration
    {
        bool Debug { get; }

        bool UseUserOverrideForCulture { get; }

        bool Localizable { get; }

        CultureInfo Culture { get; }
    }
}
