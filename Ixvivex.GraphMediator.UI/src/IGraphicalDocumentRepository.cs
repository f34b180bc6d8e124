namespace Ixvivex.GraphMediator.UI
{
    /// <summary>
    /// A simple graphical document repository.
    /// </summary>
    public interface IGraphicalDocumentRepository
    {
        /// <summary>
        /// Gets the graphical document.
        /// </summary>
        /// <param name="logicalNet">Gets the graphical document for logical presentation of net.</param>
        /// <returns>A graphical document with the logical root element nodes.</returns>
        IGraphicalDocument Get(IGraphNet logicalNet);
    }
}
