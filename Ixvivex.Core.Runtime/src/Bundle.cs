using System;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Describes the paths in which the bundle
    /// will be searched for existance of assemblies.
    /// </summary>
    public enum BundlePathUsage
    {
        /// <summary>
        /// Only the startup path of a bundle will be used.
        /// </summary>
        Default,
        /// <summary>
        /// In addition to the startup path of the bundle the paths specified
        /// in the bundle configuration will be used.
        /// </summary>
        Supplement,
        /// <summary>
        /// In the bundle configuration specified paths will be used intead of the startup path.
        /// </summary>
        Replace
    }

    /// <summary>
    /// Describes bundle's state in its lifecycle.
    /// </summary>
    [Ixvivex.Core.Runtime.CodeAnalysis.Experimental("Needs review.")]
    public enum BundleState
    {
        /// <summary>
        /// Declared first, so it is the default value of a BundleState field that was never
        /// assigned.
        /// </summary>
        Undefined,
        Created,
        Installed,
        Activated,
        Registered,
        Deployed,
        /// <summary>
        /// Same as <see cref="Activated"/>.
        /// </summary>
        Active = Activated,
    }

    /// <summary>
    /// Describes type of URI referenced by a bundle configuration.
    /// </summary>
    public enum BundleUriType
    {
        /// <summary>
        /// URI refers to file that is to be loaded at runtime.
        /// </summary>
        Dynamic,
        /// <summary>
        /// URI refers to file that is to be loaded from embedded resources.
        /// </summary>
        AssemblyResource,
        Type
    }

    public enum ClrType
    {
        /// <summary>
        /// Declared first, so it is the default value of a ClrType field that was never assigned.
        /// </summary>
        NET,
        Mono
    }
}
