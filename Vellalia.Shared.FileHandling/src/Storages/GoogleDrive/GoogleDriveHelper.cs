/*
 * Cuts a path at its last slash: "a/b/c" gives "a/b", "abc" gives empty.
 */
namespace Vellalia.Shared.FileHandling.Storages.GoogleDrive
{
  internal static class GoogleDriveHelper
  {
    public static string GetDirectoryName(string path)
    {
      int index = path.LastIndexOf("/", System.StringComparison.Ordinal);
      return index == -1 ? string.Empty : path.Substring(0, index);
    }
  }
}
