/*
 * Extension attribute that binds an id, bundle id and implementation type to the reconnect handler
 * point id, which lacks the ".ui" segment.
 */
using System;
using Ixvivex.Core.Runtime;

namespace Ixvivex.GraphMediator.UI
{
    public class ReconnectHandlerAttribute : ExtensionAttribute
    {
        #region Construction & Destruction

        public ReconnectHandlerAttribute(string id, string bundleId, Type implementation)
            : base(id, bundleId, GraphMediatorUIConstants.ReconnectHandlerPointId, implementation)
        {
        }

        #endregion Construction & Destruction
    }
}
