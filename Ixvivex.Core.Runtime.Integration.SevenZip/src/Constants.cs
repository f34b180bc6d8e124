// ReSharper disable once CheckNamespace

namespace Ixvivex.Core.Runtime.Integration.SevenZip
{
  /// <summary>
  /// Various constants.
  /// </summary>
  internal static class Constants
  {
    #region Fields..

    /// <summary>
    /// Bundle identifier passed to the Component attribute on SevenZipProvider.
    /// </summary>
    public const string BundleId = "ixvivex.core.runtime.integration.sevenzip";

    #endregion

    // ------------------------------------------------------------------------

    #region Components

    public static class Components
    {
      #region Fields..

      /// <summary>
      /// Component name under which SevenZipProvider is registered as ISevenZipProvider, alongside
      /// BundleId.
      /// </summary>
      public const string SevenZipProvider = "ixvivex.core.runtime.integration.sevenzip.sevenzipprovider";
      #endregion
    }
    #endregion
  }
}
