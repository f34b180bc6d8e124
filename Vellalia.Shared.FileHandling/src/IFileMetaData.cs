/*
 * Exposes a file's optional last-modified time and its size.
 */
using System;

namespace Vellalia.Shared.FileHandling {

    public interface IFileMetaData {

        DateTime? LastModified { get; }

        long Size { get; }
    }
}
