namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Something that can be reset to its initial state.
    /// </summary>
    public interface IResettable
    {
        void Reset();
    }
}
