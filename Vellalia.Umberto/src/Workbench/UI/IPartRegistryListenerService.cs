namespace Vellalia.Umberto.Workbench.UI
{
    /// <summary>
    /// The service through which Umberto's commands follow the workbench parts opened for a
    /// project; the new project database commands take it.
    /// </summary>
    public interface IPartRegistryListenerService
    {
    }
}
