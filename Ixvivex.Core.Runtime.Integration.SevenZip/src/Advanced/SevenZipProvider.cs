// ReSharper disable CheckNamespace
namespace Ixvivex.Core.Runtime.Integration.SevenZip.Advanced
{
  /// <summary>
  /// Provider for features provided by 7-zip (www.7-zip.org).
  /// </summary>
  [Component(typeof (ISevenZipProvider),
             typeof (SevenZipProvider),
             Constants.Components.SevenZipProvider,
             Constants.BundleId)]
  public class SevenZipProvider : InitializeSevenZip, ISevenZipProvider
  {
    #region ISevenZipProvider Members

    /// <summary>
    /// Creates the compressor.
    /// </summary>
    /// <param name="configuration">The configuration.</param>
    public ICompressor CreateCompressor(CompressorConfiguration configuration)
    {
      // Each call builds a new compressor with its own SevenZipCompressor; nothing is shared
      // between calls.
      return new Compressor(configuration);
    }

    /// <summary>
    /// Creates the extractor.
    /// </summary>
    /// <param name="configuration">The configuration.</param>
    public IExtractor CreateExtractor(ExtractorConfiguration configuration)
    {
      // The archive is opened here, so a bad path or password fails at creation time; the caller
      // owns and must dispose the result.
      return new Extractor(configuration);
    }
    #endregion
  }
}
