namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Gives access to the extension points and extensions of all bundles.
    /// </summary>
    public interface IExtensionRegistry
    {
        IExtension[] GetExtensions(string pointId);

        IExtension GetExtension(string id);

        bool TryGetExtension(string id, out IExtension extension);

        IExtensionPoint GetExtensionPoint(string id);

        bool TryGetExtensionPoint(string id, out IExtensionPoint extensionPoint);
    }
}
