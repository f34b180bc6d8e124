/*
 * Extension attribute that passes an id, bundle id and implementation type to its base, together
 * with the graphical controller point id.
 */
using System;
using Ixvivex.Core.Runtime;

namespace Ixvivex.GraphMediator.UI.Configuration
{
    public class GraphicalControllerAttribute : ExtensionAttribute
    {
        public GraphicalControllerAttribute(string id, string bundleId, Type implementation)
            : base(id, bundleId, GraphMediatorUIConstants.GraphicalControllerPointId, implementation)
        {
        }
    }
}
