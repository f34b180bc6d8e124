// Stand-in for SevenZip.SevenZipExtractor of SevenZipSharp: opens an archive (7z, also the other
// formats SharpCompress reads), lists its entries and extracts it, through SharpCompress.
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

using SharpCompress.Archives;
using SharpCompress.Common;
using SharpCompress.Readers;

namespace SevenZip
{
  public class SevenZipExtractor : SevenZipBase, IDisposable
  {
    private readonly string m_FileName;

    private readonly IArchive m_Archive;

    public SevenZipExtractor(string archiveFullName)
      : this(archiveFullName, null)
    {
    }

    public SevenZipExtractor(string archiveFullName, string password)
    {
      m_FileName = archiveFullName;
      m_Archive = ArchiveFactory.OpenArchive(archiveFullName, new ReaderOptions { Password = password });
    }

    /// <summary>
    /// Gets the archive's file name as given.
    /// </summary>
    public string FileName
    {
      get { return m_FileName; }
    }

    /// <summary>
    /// Gets the entries of the archive.
    /// </summary>
    public ReadOnlyCollection<ArchiveFileInfo> ArchiveFileData
    {
      get { return new ReadOnlyCollection<ArchiveFileInfo>(m_Archive.Entries.Select(e => new ArchiveFileInfo((ulong) e.Size)).ToList()); }
    }

    /// <summary>
    /// Gets the names of the entries of the archive.
    /// </summary>
    public ReadOnlyCollection<string> ArchiveFileNames
    {
      get { return new ReadOnlyCollection<string>(m_Archive.Entries.Select(e => e.Key).ToList()); }
    }

    /// <summary>
    /// Extracts all entries with their paths into the folder (created if missing), overwriting files
    /// there.
    /// </summary>
    /// <exception cref="ExtractionFailedException">The archive's data could not be read or decrypted.</exception>
    public void ExtractArchive(string directory)
    {
      Directory.CreateDirectory(directory);
      try
      {
        m_Archive.WriteToDirectory(directory, new ExtractionOptions { ExtractFullPath = true, Overwrite = true });
      }
      catch(SharpCompressException ex)
      {
        throw new ExtractionFailedException(ex.Message, ex);
      }
    }

    public void Dispose()
    {
      m_Archive.Dispose();
    }
  }
}
