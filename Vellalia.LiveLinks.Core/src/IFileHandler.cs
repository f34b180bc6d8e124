/*
 * File-system helpers for live links, including resolving an XlsSource to a filename.
 */
using Vellalia.LiveLinks.Xls;

namespace Vellalia.LiveLinks
{
  public interface IFileHandler
  {
    bool FileExists(string filename);

    string ResolveFilename(XlsSource source);

    string GetFullPath(string filename);

    bool IsPathRooted(string filename);
  }
}
