/*
 * Extension attribute that passes an id, bundle id and implementation type to its base, together
 * with the graphical document resolver point id.
 */
using System;
using Ixvivex.Core.Runtime;

namespace Ixvivex.GraphMediator.UI.Configuration
{
    public class GraphicalDocumentResolverAttribute : ExtensionAttribute
    {
        public GraphicalDocumentResolverAttribute(string id, string bundleId, Type implementation)
            : base(id, bundleId, GraphMediatorUIConstants.GraphicalDocumentResolverPointId, implementation)
        {
        }
    }
}
