namespace Vellalia.Common.Core.Memento
{
    /// <summary>
    /// Extra data carried with a memento's saved state.
    /// </summary>
    public interface IMementoInformation
    {
    }
}
