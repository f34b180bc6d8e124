/*
 * Extension attribute that registers a globalization provider implementation under the fixed
 * extension point ixvivex.core.runtime.globalizationProviders.
 */
using Ixvivex.Core.Utilities;
using System;

namespace Ixvivex.Core.Runtime.Globalization
{
  public class GlobalizationProviderAttribute : ExtensionAttribute
  {
    public GlobalizationProviderAttribute([NotNull] string id, [NotNull] string bundleId, [NotNull] Type implementation) : base(id, bundleId, "ixvivex.core.runtime.globalizationProviders", implementation)
    {
    }
  }
}
