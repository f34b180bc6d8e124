using System;

namespace Ixvivex.GraphMediator.UI
{
    /// <summary>
    /// This is the factory that is used by the underlying GraphNetControl.
    /// </summary>
    /// <remarks>
    /// Preconditions: None
    /// Postconditions: returns an initializes instance
    /// </remarks>
    public interface IGraphicalObjectFactory
    {
        /// <summary>
        /// Creates a graphical object for the logical representation.
        /// </summary>
        /// <param name="logicalObject">The logical object.</param>
        /// <returns>A graphical object for the logical object</returns>
        IGraphicalObject CreateGraphicalObjectFor(Object logicalObject);

        /// <summary>
        /// Creates a graphical object for the logical type representation.
        /// </summary>
        /// <param name="logicalType">Type of the logical.</param>
        /// <returns>A graphical object for the logical type</returns>
        IGraphicalObject CreateGraphicalObject(Type logicalType);

        /// <summary>
        /// Creates a figure with the provided figure id.
        /// </summary>
        /// <param name="figureId">The figure id.</param>
        /// <returns>A figure id with the provided figure id.</returns>
        Object CreateFigure(String figureId);
    }
}
