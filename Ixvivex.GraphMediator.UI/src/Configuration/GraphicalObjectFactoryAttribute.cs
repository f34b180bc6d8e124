/*
 * Extension attribute that passes an id, bundle id and implementation type to its base, together
 * with the graphical object factory point id.
 */
using System;
using Ixvivex.Core.Runtime;

namespace Ixvivex.GraphMediator.UI.Configuration
{
    public class GraphicalObjectFactoryAttribute : ExtensionAttribute
    {
        public GraphicalObjectFactoryAttribute(string id, string bundleId, Type implementation)
            : base(id, bundleId, GraphMediatorUIConstants.GraphicalObjectFactoryPointId, implementation)
        {
        }
    }
}
