namespace Ixvivex.Core.Runtime.Plugin
{
    /// <summary>
    /// Collects the extension points and extensions a plug-in declares.
    /// </summary>
    public interface IPluginConfiguration
    {
        string PluginId { get; }

        void AddPoint(IExtensionPointConfiguration point);

        void AddExtension(IExtensionConfiguration extension);
    }
}
