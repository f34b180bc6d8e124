/*
 * Extension attribute that passes an id, bundle id and implementation type to its base, together
 * with the graphical net editor point id.
 */
using System;
using Ixvivex.Core.Runtime;

namespace Ixvivex.GraphMediator.UI.Configuration
{
    public class GraphNetEditorAttribute : ExtensionAttribute
    {
        public GraphNetEditorAttribute(string id, string bundleId, Type implementation)
            : base(id, bundleId, GraphMediatorUIConstants.GraphicalNetEditorPointId, implementation)
        {
        }
    }
}
