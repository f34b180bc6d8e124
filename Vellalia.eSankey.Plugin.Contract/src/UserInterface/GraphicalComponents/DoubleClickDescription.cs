/*
 * Immutable description of a double-click trigger, holding a context id and a resolver id. Nothing
 * is checked, so a null context id is stored as given.
 */
using System;

namespace Vellalia.eSankey.Plugin.Contract.UserInterface.GraphicalComponents
{
    public class DoubleClickDescription : IDoubleClickDescription
    {
        public DoubleClickDescription(string contextId, Guid parameterResolverId)
        {
            ContextId = contextId;
            ParameterResolverId = parameterResolverId;
        }

        public string ContextId { get; }

        public Guid ParameterResolverId { get; }

        public string ItemType { get; } = "DoubleClick";
    }
}
