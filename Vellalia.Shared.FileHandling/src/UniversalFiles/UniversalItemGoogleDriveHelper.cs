using System;

namespace Vellalia.Shared.FileHandling.UniversalFiles
{
    internal static class UniversalItemGoogleDriveHelper
    {
        private const char FileIdentifierSeparator = '|';

        /// <summary>
        /// Format is "owner|path|id path|id", the path of names and the path of folder ids next to
        /// each other.
        /// </summary>
        internal static string CreateIdentifier(string ownerId, string itemPath, string apiSpecificItemPath, string itemId)
        {
            return $"{ownerId}{FileIdentifierSeparator}{itemPath}{FileIdentifierSeparator}{apiSpecificItemPath}{FileIdentifierSeparator}{itemId}";
        }

        /// <summary>
        /// The owner and the path are required; missing later parts stay empty.
        /// </summary>
        internal static bool ParseIdentifier(string itemIdentifier, out string ownerId, out string itemPath, out string apiSpecificItemPath, out string itemId)
        {
            var data = (itemIdentifier ?? string.Empty).Split(new[] { FileIdentifierSeparator }, StringSplitOptions.None);

            ownerId = data[0];
            itemPath = data.Length >= 2 ? data[1] : string.Empty;
            apiSpecificItemPath = data.Length >= 3 ? data[2] : string.Empty;
            itemId = data.Length >= 4 ? data[3] : string.Empty;

            return data.Length >= 2;
        }
    }
}
