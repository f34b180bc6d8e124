/*
 * Wraps one SevenZipCompressor set up for a single archive, and Compress hands it the archive
 * name, password and file list in one call. The static constructor of the InitializeSevenZip base
 * has already set the native library path before the constructor body creates the inner
 * compressor.
 */
using System.Linq;

using SevenZip;

// ReSharper disable CheckNamespace
namespace Ixvivex.Core.Runtime.Integration.SevenZip.Advanced
{
  public class Compressor : InitializeSevenZip, ICompressor
  {
    #region Fields..

    private readonly CompressorConfiguration m_Configuration;

    private readonly SevenZipCompressor m_InnerCompressor;
    #endregion

    // ------------------------------------------------------------------------

    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="Compressor"/> class.
    /// </summary>
    /// <param name="configuration">The configuration.</param>
    public Compressor(CompressorConfiguration configuration)
    {
      m_Configuration = configuration;

      m_InnerCompressor = new SevenZipCompressor();
    }
    #endregion

    // ------------------------------------------------------------------------

    #region ICompressor Members

    public void Compress()
    {
      // Copies the configured file list into a new array on each call.
      m_InnerCompressor.CompressFilesEncrypted(m_Configuration.ArchiveName, m_Configuration.Password, m_Configuration.Filenames.ToArray());
    }
    #endregion
  }
}
