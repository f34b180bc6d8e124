/*
 * Immutable description of a toolbar separator. It carries only a sort position and no text, icon
 * or parameter resolver.
 */
using System;
using Vellalia.eSankey.Plugin.Contract.UserInterface.Actions;

namespace Vellalia.eSankey.Plugin.Contract.UserInterface.GraphicalComponents
{
    public class ToolbarSeparatorDescription : IToolbarSeparatorDescription
    {
        public ToolbarSeparatorDescription(int orderIndex)
        {
            // Rejects negative positions, so 0 is the lowest accepted value.
            if(orderIndex < 0)
                throw new ArgumentOutOfRangeException(nameof(orderIndex));

            OrderIndex = orderIndex;
        }

        public int OrderIndex { get; }        

        public string ItemType { get; } = "ToolbarSeperator";

        // The toolbar separator has no ParameterResolver so simply return ActionParameterResolverIds.None
        public Guid ParameterResolverId { get; } = ActionParameterResolverIds.None;
    }
}
