// ReSharper disable once CheckNamespace
namespace Ixvivex.Core.Runtime.Integration.SevenZip
{
  /// <summary>
  /// Configuration for the extractor.
  /// </summary>
  public class ExtractorConfiguration
  {
    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="ExtractorConfiguration"/> class.
    /// </summary>
    /// <param name="archiveFilename">The archive filename.</param>
    /// <param name="targetPath">The target path.</param>
    /// <param name="password">The password.</param>
    public ExtractorConfiguration(string archiveFilename, string targetPath, string password)
      : this(archiveFilename, targetPath)
    {
      // An empty or null password makes the extractor open the archive without a password.
      Password = password;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ExtractorConfiguration"/> class.
    /// </summary>
    /// <param name="archiveFilename">The archive filename.</param>
    /// <param name="targetPath">The target path - where to extract files.</param>
    public ExtractorConfiguration(string archiveFilename, string targetPath)
    {
      // Neither path is checked here; a bad archive path fails when the extractor is built, and a
      // bad target path only fails at Extract.
      ArchiveFilename = archiveFilename;
      TargetPath = targetPath;
    }
    #endregion

    #region Properties

    /// <summary>
    /// Gets the archive filename.
    /// </summary>
    public string ArchiveFilename { get; private set; }

    /// <summary>
    /// Gets the target path.
    /// </summary>
    /// <remarks>This is where to extract files.</remarks>
    public string TargetPath { get; private set; }

    /// <summary>
    /// Optional password
    /// </summary>
    public string Password { get; private set; }
    #endregion
  }
}
