namespace Ixvivex.UI.Workbench
{
    /// <summary>
    /// Implemented by receivers that handle their dirty state when asked to.
    /// </summary>
    public interface IDirtyStateAware
    {
        /// <summary>
        /// Asks the receiver to deal with its dirty state. The result tells the caller whether that
        /// succeeded.
        /// </summary>
        bool HandleDirtyState();
    }
}
