// Stand-in for SevenZip.ArchiveFileInfo of SevenZipSharp: what is known of one entry of an archive.
namespace SevenZip
{
  public struct ArchiveFileInfo
  {
    internal ArchiveFileInfo(ulong size)
    {
      Size = size;
    }

    /// <summary>
    /// Gets the uncompressed size of the entry.
    /// </summary>
    public ulong Size { get; }
  }
}
