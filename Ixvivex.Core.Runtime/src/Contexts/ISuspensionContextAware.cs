using Ixvivex.Core.Runtime.UndoRedo;

namespace Ixvivex.Core.Runtime.Contexts
{
    /// <summary>
    /// Something suspended while the suspension context (<see cref="Constants.Extensions.Contexts.SuspensionContextId"/>)
    /// is active.
    /// </summary>
    public interface ISuspensionContextAware : ISuspendable
    {
        SuspensionContextListener SuspensionContextListener { get; }
    }
}
