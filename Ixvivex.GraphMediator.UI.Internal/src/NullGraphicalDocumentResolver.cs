/*
 * A registered graphical document resolver that resolves no document: for any graph net and object
 * factory it returns null, so its callers always receive null.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.GraphMediator.UI.Configuration;

namespace Ixvivex.GraphMediator.UI.Internal
{
	[GraphicalDocumentResolver(
		"ixvivex.graphMediator.ui.internal.nullGraphicalDocumentResolver",
		"ixvivex.graphMediator.ui.internal",
		typeof(NullGraphicalDocumentResolver))]
	internal sealed class NullGraphicalDocumentResolver : IGraphicalDocumentResolver
	{
		public IGraphicalDocument ResolveGraphicalDocument(Ixvivex.GraphMediator.IGraphNet graphNet, IGraphicalObjectFactory graphicalObjectFactory)
		{
			return null;
		}
	}
}
