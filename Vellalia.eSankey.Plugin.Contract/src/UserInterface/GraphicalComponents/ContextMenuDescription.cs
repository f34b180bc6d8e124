/*
 * Immutable description of a context menu entry: the label text, the menu it belongs to, the
 * parameter resolver to use and a sort position. The constructor checks its arguments, so a built
 * instance always has non-empty text and id and a non-negative order index.
 */
using System;

namespace Vellalia.eSankey.Plugin.Contract.UserInterface.GraphicalComponents
{
    public class ContextMenuDescription : IContextMenuDescription
    {
        public ContextMenuDescription(string text, string contextMenuId, Guid parameterResolverId, int orderIndex = 0)
        {
            // Empty strings are rejected the same as null. The order index defaults to 0, and any
            // value below 0, such as -1, throws.
            if(string.IsNullOrEmpty(text))
                throw new ArgumentException($"Value cannot be null or empty.", nameof(text));
            if(string.IsNullOrEmpty(contextMenuId))
                throw new ArgumentException($"Value cannot be null or empty.", nameof(contextMenuId));
            if(orderIndex < 0)
                throw new ArgumentOutOfRangeException(nameof(orderIndex));                

            Text = text;
            ContextMenuId = contextMenuId;
            ParameterResolverId = parameterResolverId;
            OrderIndex = orderIndex;
        }

        public string ContextMenuId { get; }

        public Guid ParameterResolverId { get; }

        public string Text { get; }

        /// <summary>
        /// A fixed kind string, the same for every instance of this class.
        /// </summary>
        public string ItemType { get; } = "ContextMenu";

        public int OrderIndex { get; }
    }
}
