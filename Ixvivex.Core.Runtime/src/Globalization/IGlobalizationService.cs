namespace Ixvivex.Core.Runtime.Globalization
{
    /// <summary>
    /// Gives access to the globalization manager.
    /// </summary>
    public interface IGlobalizationService
    {
        IGlobalizationManager Manager { get; }
    }
}
