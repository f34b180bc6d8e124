/*
 * Builds child action elements for a parent on demand, using a string-keyed parameter dictionary.
 * Its parameter resolver is named by a raw Guid rather than a typed id.
 */
using System;
using System.Collections.Generic;
using Vellalia.eSankey.Plugin.Contract.UserInterface.Actions;

namespace Vellalia.eSankey.Plugin.Contract.UserInterface.GraphicalComponents
{
    public interface IDynamicActionProvider
    {
        DynamicActionProviderId Id { get; }
        Guid ParameterResolverId { get; }
        ActionElement[] GetDynamicChildActions(ActionElement parent, IDictionary<string, object> parameters);
    }
}
