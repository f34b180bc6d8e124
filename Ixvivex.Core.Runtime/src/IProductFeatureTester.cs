namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Tells whether a feature is enabled for the product.
    /// </summary>
    public interface IProductFeatureTester
    {
        bool FeatureIsEnabled { get; }
    }
}
