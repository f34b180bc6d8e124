namespace Vellalia.Umberto.Material
{
    /// <summary>
    /// The kind of object a property specification applies to.
    /// </summary>
    public enum MaterialPropertyScope
    {
        Material
    }
}
