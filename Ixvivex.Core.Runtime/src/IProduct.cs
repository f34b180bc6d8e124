using System;
using System.Collections.Generic;
using System.Drawing;

using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Represents an abstract product (this could be either an application or a set of applications)
    /// that can be started on top of the core runtime platform.
    /// </summary>
    [Experimental("DEPRECATED")]
    public interface IProduct
    {
        /// <summary>
        /// Gets the product identifier that uniquely identifies this product instance.
        /// </summary>
        [Experimental]
        string Id { get; }

        /// <summary>
        /// Gets the name of this current product instance.
        /// </summary>
        [Stable]
        string Name { get; }

        /// <summary>
        /// Gets the internal (file system) name of the product.
        /// </summary>
        string InternalName { get; }

        /// <summary>
        /// Gets the name of the company of the product.
        /// </summary>
        string CompanyName { get; }

        /// <summary>
        /// Gets the home page of the product.
        /// </summary>
        string HomeUrl { get; }

        /// <summary>
        /// Gets the support e-mail address of the product.
        /// </summary>
        string SupportEmailAddress { get; }

        /// <summary>
        /// Gets the icon of the product.
        /// </summary>
        Icon Icon { get; }

        /// <summary>
        /// Gets the version of the product.
        /// </summary>
        [Stable]
        ProductVersion Version { get; }

        /// <summary>
        /// Gets whether a splash screen is shown while the product launches.
        /// </summary>
        bool ShowSplashScreen { get; }

        /// <summary>
        /// Gets the additional product properties (e.g. feature switches).
        /// </summary>
        IDictionary<string, object> Properties { get; }

        /// <summary>
        /// Gets the configuration the platform runs the product with.
        /// </summary>
        IPlatformConfiguration PlatformConfiguration { get; }
    }
}
