namespace Vellalia.Umberto.Material
{
    /// <summary>
    /// The kind of a material, which decides how it takes part in balances and allocations.
    /// </summary>
    public enum MaterialType
    {
        Material,
        Emission
    }
}
