/*
 * Holds identifiers shared across this assembly: the extension point that collects
 * product-specific domain type configurations, and the navigator's default explorer configuration
 * id.
 */
using Ixvivex.Core.Runtime;

namespace Ixvivex.DomainModel.UI.Internal
{
  [ExtensionPoint(ProductDomainTypes, "ixvivex.domainModel.ui.internal", Name = "Product-specific Domain Types")]
  internal static class Constants
  {
    public const string ProductDomainTypes = "ixvivex.domainModel.ui.productDomainTypes";
    public static string DefaultExplorerConfigurationId = "ixvivex.domainModel.explorerConfigurations.default";
  }
}
