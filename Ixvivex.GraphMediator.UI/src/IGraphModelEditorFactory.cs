namespace Ixvivex.GraphMediator.UI
{
    /// <summary>
    /// Factory for <see cref="IGraphNet"/>
    /// </summary>
    /// <remarks>
    /// Preconditions: None
    /// Postconditions: returns an initializes instance
    ///
    /// </remarks>
    public interface IGraphModelEditorFactory
    {
        /// <summary>
        /// Creates the graph model editor.
        /// </summary>
        /// <param name="logicalNet">The logical net for which the <see cref="IGraphModelEditor"/> should be created.</param>
        /// <returns>A initialized <see cref="IGraphModelEditor"/> instance</returns>
        IGraphModelEditor CreateGraphModelEditor(IGraphNet logicalNet);
    }
}
