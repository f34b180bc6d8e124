using System.Collections.Generic;
using System.Linq;

// ReSharper disable once CheckNamespace
namespace Ixvivex.Core.Runtime.Integration.SevenZip
{
  /// <summary>
  /// Configuration for the compressor.
  /// </summary>
  public class CompressorConfiguration
  {
    #region Fields..

    private readonly List<string> m_Filenames;
    #endregion

    // ------------------------------------------------------------------------

    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="CompressorConfiguration"/> class.
    /// </summary>
    /// <param name="archiveName">Name of the archive.</param>
    /// <param name="filenames">The filenames.</param>
    public CompressorConfiguration(string archiveName, IEnumerable<string> filenames)
    {
      this.ArchiveName = archiveName;
      // The filenames are copied into a list once, so later changes to the caller's sequence are
      // not seen; a null sequence throws here.
      m_Filenames = filenames.ToList();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CompressorConfiguration"/> class.
    /// </summary>
    /// <param name="archiveName">Name of the archive.</param>
    /// <param name="filenames">The filenames.</param>
    /// <param name="password">The password.</param>
    public CompressorConfiguration(string archiveName, IEnumerable<string> filenames, string password)
      : this(archiveName, filenames)
    {
      // The two-argument constructor leaves Password null, and the compressor passes that value on
      // as it is.
      Password = password;
    }

    #endregion

    // ------------------------------------------------------------------------

    #region Properties

    /// <summary>
    /// Gets the name of the archive.
    /// </summary>
    public string ArchiveName { get; private set; }

    /// <summary>
    /// Optional password.
    /// </summary>
    public string Password { get; private set; }

    /// <summary>
    /// Gets the filenames.
    /// </summary>
    public IEnumerable<string> Filenames
    {
      // The stored list is returned as it is, so a caller could cast it back to List and change
      // it.
      get { return m_Filenames; }
    }

    #endregion
  }
}
