namespace Ixvivex.UI.Workbench
{
    /// <summary>
    /// Implemented by parts that can report what is currently selected in them.
    /// </summary>
    public interface ISelectionAware
    {
        /// <summary>
        /// Returns an instance of <see cref="ISelection"/>.
        /// Never returns <code>null</code>.
        /// </summary>
        ISelection GetCurrentSelection();
    }
}
