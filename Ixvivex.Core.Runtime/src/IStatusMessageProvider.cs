namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Publishes messages about the running platform (e.g. for a splash screen).
    /// </summary>
    public interface IStatusMessageProvider
    {
        void RaiseRuntimeChanged(object sender, RuntimeChangedEventArgs e);
    }
}
