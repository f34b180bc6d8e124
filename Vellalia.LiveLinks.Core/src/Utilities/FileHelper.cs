/*
 * Turns a path on a mapped network drive into the share path behind it, and checks whether a file
 * exists without waiting longer than a time limit. GetUNCPath looks for a network drive whose root
 * matches the path's root and asks the Windows networking API for that drive's remote name.
 * FileExists rejects blank paths and paths with illegal characters first. Only then does it run
 * the real check on a background task, so a slow or unreachable share cannot hold the caller past
 * the timeout.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;

namespace Vellalia.LiveLinks.Utilities
{
    public static class FileHelper
    {
#pragma warning disable 626
        [DllImport("mpr.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int WNetGetConnection(
            [MarshalAs(UnmanagedType.LPTStr)] string localName,
            [MarshalAs(UnmanagedType.LPTStr)] StringBuilder remoteName, ref int length);
#pragma warning restore 626

        /// <summary>
        /// Example: for "z:\reports\a.xlsx" with a network drive "Z:\", the roots match ignoring
        /// case, the remote name of "Z:" is fetched and joined with "reports\a.xlsx". Relative
        /// paths, local drives and roots of unmapped drives come back unchanged.
        /// </summary>
        public static string GetUNCPath(string value)
        {
            var oldRoot = Path.GetPathRoot(value);
            var oldPath = oldRoot != null ? value.Substring(oldRoot.Length) : value;

            foreach (var d in DriveInfo.GetDrives())
            {
                var newRoot = d.Name;
                if (!d.DriveType.Equals(DriveType.Network) ||
                    String.Compare(newRoot, oldRoot, StringComparison.CurrentCultureIgnoreCase) != 0)
                    continue;

                var sb = new StringBuilder(255);
                var length = sb.Capacity;
                // The API takes the bare drive letter and colon, so the backslash at the end of
                // the drive name is removed first.
                WNetGetConnection(d.Name.Replace("\\", ""), sb, ref length);

                return Path.Combine(sb.ToString(), oldPath);
            }

            return value;
        }


public static bool UNCFilenamesMatches(string firstFilenameInUNCNotation, string secondFilenameInUNCNotation)
        {
            return StringHelper.StringsMatchInvariantCultureIgnoreCase(firstFilenameInUNCNotation,
                secondFilenameInUNCNotation);
        }

        public static bool FileExists(string path, int timeout = 2000)
        {
            if (String.IsNullOrWhiteSpace(path))
                return false;

            if (!IsLegalPath(path))
                return false;

            // The result is false if the check has not finished within timeout milliseconds, if it
            // faulted, or if it found no file. A check that times out is left to finish on its
            // own.
            var task = FileExistsAsync(path);
            return task.Wait(timeout) 
                && !task.IsFaulted 
                && task.Result;
        }

        private static Task<bool> FileExistsAsync(string path)
        {
            return Task.Run(() =>
            {
                try
                {
                    // Any exception, such as a denied access or a malformed path, counts as the
                    // file not existing.
                    return new FileInfo(path).Exists;
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }

        private static bool IsLegalPath(string path)
        {
            if (String.IsNullOrEmpty(path))
                return false;

            var invalidPathChars = Path.GetInvalidPathChars();
            return !path.Any(c => invalidPathChars.Contains(c));
        }
    }
}
