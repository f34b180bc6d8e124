namespace Ixvivex.Core.Runtime.Logging
{
    /// <summary>
    /// Manages the logger repositories and the listeners of logged messages.
    /// </summary>
    public interface ILogManager
    {
        IRepository DefaultRepository { get; }

        IRepository GetRepository(string name);

        void AddLogListener(ILogListener listener);

        bool RemoveLogListener(ILogListener listener);
    }
}
