namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// Data attached to a transaction (e.g. whether it is invisible to the user).
    /// </summary>
    public interface ITransactionContext
    {
        bool HasData(string id);

        T GetData<T>(string id);

        void AddData<T>(string id, T data);
    }
}
