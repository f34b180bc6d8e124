// ReSharper disable once CheckNamespace
namespace Ixvivex.Core.Runtime.Integration.SevenZip
{
  /// <summary>
  /// Information about a file inside an archive.
  /// </summary>
  public class ArchiveFileInfo
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ArchiveFileInfo"/> class.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <remarks>This class is a wrapper for the 7-zip SevenZip.ArchiveFileInfo class.</remarks>
    public ArchiveFileInfo(global::SevenZip.ArchiveFileInfo source)
    {
      // The unsigned size is cast to long, so a value above long.MaxValue would come out negative;
      // real file sizes stay far below that.
      Size = (long) source.Size;
    }

    /// <summary>
    /// Gets the file size (uncompressed).
    /// </summary>
    public long Size { get; private set; }
  }
}
