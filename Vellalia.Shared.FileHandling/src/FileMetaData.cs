/*
 * Holds a file's optional last-modified time and its size as read-only values, set once in the
 * constructor.
 */
using System;

namespace Vellalia.Shared.FileHandling
{
    internal class FileMetaData : IFileMetaData
    {
        public FileMetaData(DateTime? lastModified, long size)
        {
            LastModified = lastModified;
            Size = size;
        }

        public DateTime? LastModified { get; }

        public long Size { get; }
    }
}
