/*
 * Packs the owner, drive id, path and id of a SharePoint or OneDrive item into one '|'-separated
 * string and splits such a string back into its fields.
 */
using System;

namespace Vellalia.Shared.FileHandling.UniversalFiles
{
    internal static class UniversalItemSharePointHelper
    {
        /// <summary>
        /// No field may contain this character, or parsing splits it into extra parts and shifts
        /// the later fields.
        /// </summary>
        private const char FileIdentifierSeparator = '|';

        /// <summary>
        /// Format is "owner|drive id|path|id".
        /// </summary>
        internal static string CreateIdentifier(string ownerAccountName, string driveId, string itemPath, string itemId)
        {
            return $"{ownerAccountName}{FileIdentifierSeparator}{driveId}{FileIdentifierSeparator}{itemPath}{FileIdentifierSeparator}{itemId}";
        }

        /// <summary>
        /// The owner and the drive id are required; missing later parts stay empty.
        /// </summary>
        internal static bool ParseIdentifier(string itemIdentifier, out string ownerAccountName, out string driveId, out string itemPath, out string itemId)
        {
            // A null identifier is treated as empty; Split then yields one empty element, so the
            // owner is empty and the result is false.
            var data = (itemIdentifier ?? string.Empty).Split(new[] { FileIdentifierSeparator }, StringSplitOptions.None);

            // Split always returns at least one element, so this index always exists.
            ownerAccountName = data[0];
            driveId = data.Length >= 2 ? data[1] : string.Empty;
            itemPath = data.Length >= 3 ? data[2] : string.Empty;
            itemId = data.Length >= 4 ? data[3] : string.Empty;

            // E.g. "u|d" gives true with an empty path and id, "u" gives false, and parts beyond
            // the fourth are ignored.
            return data.Length >= 2;
        }
    }
}
