namespace Vellalia.Umberto.Material
{
    /// <summary>
    /// Where a material is defined: in the project's material list, or by a process handler for its
    /// own use.
    /// </summary>
    public enum MaterialContext
    {
        Project,
        ProcessHandler
    }
}
