/*
 * Wraps Dropbox metadata for a single file as a directory item, copying its name, display path,
 * server-modified time and size, and keeping the raw metadata.
 */
using System;
using System.Drawing;
using Dropbox.Api.Files;

namespace Vellalia.Shared.FileHandling.Storages.Dropbox
{
    internal class FileDropboxModel : IFileModel
    {
        public FileDropboxModel(Metadata fileData, Bitmap image)
        {
            Name = fileData.Name;
            Path = fileData.PathDisplay;
            Image = image;
            // The file view of the metadata is used without a check, so callers must pass file
            // metadata, not folder metadata.
            LastModified = fileData.AsFile.ServerModified;
            // Dropbox reports size as ulong, and it is cast to long here.
            Size = (long)fileData.AsFile.Size;
            FileData = fileData;
        }

        public string Name { get; }
        public string Path { get; }
        public Bitmap Image { get; }
        public DateTime? LastModified { get; }
        public long? Size { get; }
        public Metadata FileData { get; }

        public bool Equals(IDirectoryItemModel other)
        {
            // Equality is by name only and is case-sensitive, unlike the folder model, which
            // ignores case.
            return other is FileDropboxModel model && string.Equals(Name, model.Name);
        }
    }
}
