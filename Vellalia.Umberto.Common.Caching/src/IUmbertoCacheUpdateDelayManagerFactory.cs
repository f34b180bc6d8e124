/*
 * Creates delay manager instances through a single Build call.
 */
namespace Vellalia.Umberto.Common.Caching
{
    public interface IUmbertoCacheUpdateDelayManagerFactory
    {
        IUmbertoCacheUpdateDelayManager Build();
    }
}
