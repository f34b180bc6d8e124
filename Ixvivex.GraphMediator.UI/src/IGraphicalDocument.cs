using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;

namespace Ixvivex.GraphMediator.UI
{
    /// <summary>
    /// Reprecents a graphical document.
    /// </summary>
    public interface IGraphicalDocument : 
        IGraphicalObject,
        IAdapter
    {
        /// <summary>
        /// Gets all graphical objects in this document.
        /// </summary>
        /// <value>The graphical objects.</value>
        IReadOnlyCollection<IGraphicalObject> GraphicalObjects { get; }

        /// <summary>
        /// Gets all graphical objects for logical object
        /// </summary>
        /// <param name="logicalObject">The logical object.</param>
        /// <returns>A list of all graphicalobjects for given logical object.</returns>
        IReadOnlyCollection<IGraphicalObject> GetGraphicalObjectsFor(object logicalObject);

        /// <summary>
        /// Gets all graphical objects for the provided multiple objects.
        /// </summary>
        /// <param name="logicalObjects">A list of logical objects.</param>
        /// <returns>A list of all graphicalobjects for given logical objects.</returns>
        IReadOnlyCollection<IGraphicalObject> GetGraphicalObjectsForMultiple(System.Collections.Generic.IEnumerable<object> logicalObjects);
    }
}
