using Microsoft.Graph;
using Vellalia.Shared.FileHandling.Storages.SharePoint;

namespace Vellalia.Shared.FileHandling.Helper
{
    internal static class PathExtensions
    {
        /// <summary>
        /// The item path of a cloud storage in one form: "/" as separator and no trailing
        /// separator, e.g. "\Docs\a.txt" and "/Docs/a.txt" both give "/Docs/a.txt".
        /// </summary>
        public static string NormalizePath(this string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }

            return path.Replace('\\', Constants.PathSeparator).TrimEnd(Constants.PathSeparator);
        }

        public static string GetFilePath(this DriveItem driveItem)
        {
            return SharepointHelper.GetFilePath(driveItem);
        }
    }
}
