// Stand-in for SevenZip.SevenZipBase of SevenZipSharp: the shared base of compressor and extractor,
// holding the path of the native 7-zip library.
namespace SevenZip
{
  public abstract class SevenZipBase
  {
    private static string m_LibraryPath;

    /// <summary>
    /// Sets the path of the native 7-zip library. The stand-in works through SharpCompress, so the
    /// path is only kept; nothing is loaded from it.
    /// </summary>
    public static void SetLibraryPath(string libraryPath)
    {
      m_LibraryPath = libraryPath;
    }
  }
}
