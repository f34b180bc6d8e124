namespace Ixvivex.Core.Runtime.Plugin
{
    /// <summary>
    /// A plug-in declaring its extension points and extensions in code; loaded as a bundle.
    /// </summary>
    public interface IPlugin
    {
        string Id { get; }

        string Name { get; }

        string Description { get; }

        void Configure(IPluginConfiguration configuration);
    }
}
