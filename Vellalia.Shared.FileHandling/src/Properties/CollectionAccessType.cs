using System;

// ReSharper disable once CheckNamespace
namespace Vellalia.Shared.FileHandling.Properties {

    /// <summary>
    /// Specifies how the method uses the specified value
    /// </summary>
    [Flags]
    public enum CollectionAccessType {
        None = 0,
        Read = 1,
        ModifyExistingContent = 2,
        /// <summary>
        /// This equals 6, so it also contains the ModifyExistingContent bit.
        /// </summary>
        UpdatedContent = ModifyExistingContent | 4
    }
}
