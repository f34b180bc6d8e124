// ReSharper disable CheckNamespace
namespace Ixvivex.Core.Runtime.Integration.SevenZip
{
  /// <summary>
  /// Base interface for a compressor.
  /// </summary>
  public interface ICompressor
  {
    /// <summary>
    /// Compresses this instance.
    /// </summary>
    void Compress();
  }
}
