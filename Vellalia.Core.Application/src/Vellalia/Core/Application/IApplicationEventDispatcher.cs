/*
 * Declares the sink that event converters hand their produced events to.
 */
namespace Vellalia.Core.Application
{
    public interface IApplicationEventDispatcher
    {
        void Dispatch(ApplicationEvent applicationEvent);
    }
}
