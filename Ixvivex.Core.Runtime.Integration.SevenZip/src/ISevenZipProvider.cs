// ReSharper disable CheckNamespace


namespace Ixvivex.Core.Runtime.Integration.SevenZip
{
  /// <summary>
  /// Base interface for a provider of 7-zip integration features (www.7-zip.org).
  /// </summary>
  public interface ISevenZipProvider
  {
    /// <summary>
    /// Creates the compressor.
    /// </summary>
    /// <param name="configuration">The configuration.</param>
    ICompressor CreateCompressor(CompressorConfiguration configuration);

    /// <summary>
    /// Creates the extractor.
    /// </summary>
    /// <param name="configuration">The configuration.</param>
    IExtractor CreateExtractor(ExtractorConfiguration configuration);
  }
}
