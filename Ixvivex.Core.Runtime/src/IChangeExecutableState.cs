/*
 * Lets a caller set the executable flag while raising no events.
 */
namespace Ixvivex.Core.Runtime
{
    public interface IChangeExecutableState
    {
        void SetExecutableWithoutRaisingEvents(bool value);
    }
}
