/*
 * Creates an extension accessor for a given extension point id.
 */
namespace Ixvivex.Core.Runtime
{
    public interface IExtensionAccessorFactory
    {
        IExtensionAccessor CreateExtensionAccesor(string extensionPointId);
    }
}
