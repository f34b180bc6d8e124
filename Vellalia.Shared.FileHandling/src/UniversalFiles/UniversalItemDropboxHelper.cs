/*
 * Converts Dropbox item identifiers to and from the "owner|path|id" form, with '|' separating the
 * three parts.
 */
using System;

namespace Vellalia.Shared.FileHandling.UniversalFiles
{
    internal static class UniversalItemDropboxHelper
    {
        private const char FileIdentifierSeparator = '|';

        /// <summary>
        /// For example, ("acc", "/a/b.txt", "7") gives "acc|/a/b.txt|7". With the default empty id,
        /// the result ends with a separator.
        /// </summary>
        internal static string CreateIdentifier(string ownerId, string fileName, string fileId = "")
        {
            return
                $"{ownerId}{FileIdentifierSeparator}{fileName}{FileIdentifierSeparator}{fileId}";
        }

        internal static bool ParseIdentifier(string itemIdentifier, out string ownerId, out string itemPath, out string itemId)
        {
            ownerId = string.Empty;
            itemPath = string.Empty;
            itemId = string.Empty;

            if (string.IsNullOrEmpty(itemIdentifier))
            {
                return false;
            }

            // StringSplitOptions.None keeps empty parts so positions stay fixed, e.g. "acc||"
            // splits into "acc", "" and "".
            var data = itemIdentifier.Split(new[] { FileIdentifierSeparator }, StringSplitOptions.None);

            // An identifier without at least owner and path is rejected, and all outputs stay
            // empty.
            if (data.Length < 2)
            {
                return false;
            }

            ownerId   = data[0];

            var path  = data[1];
            // A path without a leading "/" gets Constants.PathSeparator prepended, e.g. "a/b"
            // becomes separator + "a/b"; an empty path stays empty.
            itemPath  = string.IsNullOrEmpty(path) ? string.Empty : 
                        path.StartsWith("/") ? path : $"{Constants.PathSeparator}{path}";
                        // The id is optional, and parts beyond the third are ignored.
                        itemId    = data.Length >= 3 ? data[2] : string.Empty;

            return true;
        }
    }
}
