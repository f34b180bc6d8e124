using Ixvivex.Core.Runtime;

namespace Vellalia.Umberto.Material.UI
{
    /// <summary>
    /// Contract of the extensions that prepare a material the user has just created.
    /// </summary>
    [ExtensionPoint(BundleConstants.Points.MaterialInitializations, BundleConstants.Bundles.MaterialUI)]
    public interface IMaterialInitialization
    {
        void Initialize(IMaterial material);
    }
}
