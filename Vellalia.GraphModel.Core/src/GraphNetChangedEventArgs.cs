using System;
namespace Vellalia.GraphModel.Core
{
    /// <summary>
    /// Data container for all changes of IGraphModel
    /// </summary>
    /// <seealso cref="System.EventArgs" />
    public class GraphNetChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The element
        /// </summary>
        private IGraphElement m_Element;

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphNetChangedEventArgs"/> class.
        /// </summary>
        /// <param name="element">The element.</param>
        public GraphNetChangedEventArgs(IGraphElement element)
        {
            // The element is stored as given, without a null check.
            m_Element = element;
        }

        /// <summary>
        /// Gets the changed element.
        /// </summary>
        public IGraphElement Element
        {
            // This is the node or arrow that was changed; for a removed arrow both of its ends are
            // already null.
            get { return m_Element; }
        }
    }
}
