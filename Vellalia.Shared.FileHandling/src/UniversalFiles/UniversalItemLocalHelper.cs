using System;
using System.IO;
using System.Linq;

namespace Vellalia.Shared.FileHandling.UniversalFiles
{
    internal static class UniversalItemLocalHelper
    {
        private const char FileIdentifierSeparator = '|';

        /// <summary>
        /// A local identifier is the item's path, optionally followed by "|" and the root path of
        /// its storage. False for an empty identifier, for more parts (an identifier of a cloud
        /// storage) or for a path with invalid characters.
        /// </summary>
        internal static bool ParseIdentifier(string itemIdentifier, out string fullPath, out string rootPath)
        {
            fullPath = string.Empty;
            rootPath = string.Empty;

            if (string.IsNullOrEmpty(itemIdentifier))
            {
                return false;
            }

            var data = itemIdentifier.Split(FileIdentifierSeparator);
            if (data.Length > 2 || string.IsNullOrEmpty(data[0]) || data[0].IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                return false;
            }

            fullPath = data[0];
            rootPath = data.Length == 2 ? data[1] : string.Empty;
            return true;
        }
    }
}
