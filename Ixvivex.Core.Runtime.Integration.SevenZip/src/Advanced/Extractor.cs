/*
 * Opens one archive through SevenZipExtractor, using the configured password when one is given,
 * and exposes the archive's entry names, path and sizes. Entry sizes are read once in the
 * constructor and kept as a fixed snapshot. Names and path are passed through from the inner
 * extractor on each read. Extract unpacks the archive into the configured target folder, and
 * Dispose releases the inner extractor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using SevenZip;

// ReSharper disable CheckNamespace
namespace Ixvivex.Core.Runtime.Integration.SevenZip.Advanced
{
  public class Extractor : InitializeSevenZip, IExtractor
  {
    #region Fields..

    private readonly ExtractorConfiguration m_Configuration;

    private readonly SevenZipExtractor m_InnerExtractor;

    private readonly ReadOnlyCollection<ArchiveFileInfo> m_ArchiveFileData;
    #endregion

    // ------------------------------------------------------------------------

    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="Extractor"/> class.
    /// </summary>
    /// <param name="configuration">The configuration.</param>
    public Extractor(ExtractorConfiguration configuration)
    {
      m_Configuration = configuration;

      // A null password and an empty password both pick the constructor without a password, so an
      // empty string is never passed on as a password.
      m_InnerExtractor = string.IsNullOrEmpty(m_Configuration.Password) ? new SevenZipExtractor(m_Configuration.ArchiveFilename) : new SevenZipExtractor(m_Configuration.ArchiveFilename, m_Configuration.Password);

      // Each library entry becomes one wrapper that holds only its size; the list is built once,
      // so ArchiveFileData returns the same collection every time.
      m_ArchiveFileData = new ReadOnlyCollection<ArchiveFileInfo>(m_InnerExtractor.ArchiveFileData.Select(d => new ArchiveFileInfo(d)).ToList());
    }
    #endregion

    // ------------------------------------------------------------------------

    #region IExtractor Members

    /// <summary>
    /// Gets the archive file names.
    /// </summary>
    public IEnumerable<string> ArchiveFileNames
    {
      get { return m_InnerExtractor.ArchiveFileNames; }
    }

    /// <summary>
    /// Gets the filename (the archive).
    /// </summary>
    public string Filename
    {
      get { return m_InnerExtractor.FileName; }
    }

    public ReadOnlyCollection<ArchiveFileInfo> ArchiveFileData
    {
      get { return m_ArchiveFileData; }
    }

    /// <summary>
    /// Extracts the archive to the specified folder.
    /// </summary>
    /// <exception cref="InvalidOperationException">Failed to exctract archive ${0} ({1}).</exception>
    public void Extract()
    {
      try
      {
        m_InnerExtractor.ExtractArchive(m_Configuration.TargetPath);
      }
      catch (ExtractionFailedException ex)
      {
        // Only ExtractionFailedException is translated here: the new message carries the archive
        // path and the library message, and the original exception stays as InnerException. Other
        // exceptions pass through unchanged.
        throw new InvalidOperationException(string.Format("Failed to exctract archive ${0} ({1}).", m_Configuration.ArchiveFilename, ex.Message), ex);
      }
    }
    #endregion

    // ------------------------------------------------------------------------

    #region IDisposable Members

    public void Dispose()
    {
      if(m_InnerExtractor != null)
      {
        m_InnerExtractor.Dispose();
      }
    }
    #endregion
  }
}
