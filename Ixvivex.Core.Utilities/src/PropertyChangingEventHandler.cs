namespace Ixvivex.Core.Utilities
{
    /// <summary>
    /// Represents an event that is being called when a property becomes about to change.
    /// </summary>
    public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);
}
