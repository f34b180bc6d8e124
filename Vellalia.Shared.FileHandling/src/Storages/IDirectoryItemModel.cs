/*
 * A directory entry with a name, path, image, optional timestamp and optional size, comparable for
 * equality.
 */
using System;

namespace Vellalia.Shared.FileHandling.Storages {
    public interface IDirectoryItemModel : IImageAware, IEquatable<IDirectoryItemModel> {

        string Name { get; }

        string Path { get; }

        DateTime? LastModified { get; }

        long? Size { get; }
    }
}
