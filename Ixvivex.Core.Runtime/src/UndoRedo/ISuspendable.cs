namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// Something that can be suspended (nested: as often resumed as suspended).
    /// </summary>
    public interface ISuspendable
    {
        bool Suspended { get; }

        void Suspend();

        void Resume();
    }
}
