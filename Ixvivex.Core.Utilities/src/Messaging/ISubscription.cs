/*
 * Receives events of type TEvent and reports whether it belongs to a given target object.
 */
namespace Ixvivex.Core.Utilities.Messaging
{
    public interface ISubscription<TEvent>
    {
        bool IsFor(object target);
        void Receive(TEvent e);
    }

}
