/*
 * Immutable description of a toolbar button. It needs icon bytes, a sort position and a resolver
 * id, and the tooltip is optional.
 */
using System;

namespace Vellalia.eSankey.Plugin.Contract.UserInterface.GraphicalComponents
{
    public class ToolbarButtonDescription : IToolbarButtonDescription
    {
        public ToolbarButtonDescription(byte[] icon, int orderIndex, Guid parameterResolverId, string tooltip = null)
        {
            // The icon is the only argument checked. The order index may be negative, and the
            // array is kept by reference, not copied.
            if (icon == null)
                throw new ArgumentNullException(nameof(icon));

            Icon = icon;
            OrderIndex = orderIndex;
            ParameterResolverId = parameterResolverId;
            Tooltip = tooltip;
        }

        public int OrderIndex { get; }

        public Guid ParameterResolverId { get; }

        public string Tooltip { get; }

        public byte[] Icon { get; }

        public string ItemType { get; } = "ToolbarButton";
    }
}
