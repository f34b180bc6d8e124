namespace Ixvivex.Core.Utilities
{
    using System;

    /// <summary>
    /// Defines an interface for types that provide other types.
    /// </summary>
    public interface IProvideType
    {
        /// <summary>
        /// Gets the provided type.
        /// </summary>
        /// <value>
        /// The provided type.
        /// </value>
        Type ProvidedType { get; }
    }
}
