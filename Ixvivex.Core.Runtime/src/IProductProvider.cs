using System.Collections.Generic;
using System.Drawing;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Supplies what the platform needs to launch a product; unset overrides fall back to the entry
    /// assembly's attributes.
    /// </summary>
    public interface IProductProvider
    {
        string OverrideName { get; }

        string OverrideInternalName { get; }

        string OverrideCompanyName { get; }

        string HomeUrl { get; }

        string SupportEmailAddress { get; }

        Icon OverrideIcon { get; }

        bool? OverrideShowSplashScreen { get; }

        ProductVersion OverrideVersion { get; }

        IDictionary<string, object> ProductProperties { get; }

        IPlatformConfigurationProvider PlatformConfiguration { get; }
    }
}
