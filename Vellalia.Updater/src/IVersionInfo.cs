using System;
using System.Collections.Generic;

namespace Vellalia.Updater
{
    /// <summary>
    /// The installed product as the update URLs describe it.
    /// </summary>
    public interface IVersionInfo
    {
        Version VersionNumber { get; }

        /// <summary>
        /// Null means the version parameter carries no "-yyyyMMdd" suffix.
        /// </summary>
        DateTime? UpdateSupportExpireDate { get; }

        string LicenseNumber { get; }

        string ProductName { get; }

        IEnumerable<ProductExtension> ProductExtensions { get; }

        IEnumerable<ProductExtension> MissingProductExtensions { get; }
    }
}
