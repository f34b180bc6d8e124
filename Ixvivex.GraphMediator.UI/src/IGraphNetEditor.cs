using System;
using Ixvivex.Core.Runtime;

namespace Ixvivex.GraphMediator.UI
{
    /// <summary>
    /// A abstraction for a <see cref="GraphNetControl"/>
    /// </summary>
    /// <remarks>
    /// Preconditions:
    ///
    /// Postconditions:
    /// </remarks>
    /// <see cref="GraphNetControl"/>
    public interface IGraphNetEditor :
        IConfigurable<IGraphicalController>,
        IConfigurable<IGraphicalObjectFactory>,
        IConfigurable<IGraphicalDocument>, IDisposable
    {
        /// <summary>
        /// Gets the graphical document.
        /// </summary>
        IGraphicalDocument GraphicalDocument { get; }

        /// <summary>
        /// Gets the graphical controller.
        /// </summary>
        IGraphicalController GraphicalController { get; }

        /// <summary>
        /// Gets the graphical factory.
        /// </summary>
        IGraphicalObjectFactory GraphicalFactory { get; }
    }
}
