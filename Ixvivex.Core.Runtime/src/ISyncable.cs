namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// An object that brings its state (e.g. its view) up to date after undo or redo changed it.
    /// </summary>
    public interface ISyncable
    {
        void Sync();
    }
}
