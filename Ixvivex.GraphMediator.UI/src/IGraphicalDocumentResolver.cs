using Ixvivex.Core.Runtime;
using Ixvivex.GraphMediator.UI.Configuration;

namespace Ixvivex.GraphMediator.UI
{
    /// <summary>
    /// Provides the functionality to return an graphical document for the provided logical net.
    /// </summary>
    public interface IGraphicalDocumentResolver
    {
        /// <summary>
        /// The factory is passed in so the resolved document can build graphical objects for the
        /// net's elements.
        /// </summary>
        IGraphicalDocument ResolveGraphicalDocument(IGraphNet graphNet, IGraphicalObjectFactory graphicalObjectFactory);
    }
}
