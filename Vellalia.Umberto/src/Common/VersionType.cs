namespace Vellalia.Umberto.Common
{
    /// <summary>
    /// The licence variants of a product.
    /// </summary>
    public enum VersionType
    {
        ExtensiveEducationalPlus
    }
}
