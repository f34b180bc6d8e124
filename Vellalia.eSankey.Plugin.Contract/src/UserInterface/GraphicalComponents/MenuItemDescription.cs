/*
 * Immutable description of a menu entry. Text, order and resolver id are required arguments, while
 * the menu name, shortcut, submenu name and icon are optional. Unlike the context menu
 * description, nothing is checked here.
 */
using System;

namespace Vellalia.eSankey.Plugin.Contract.UserInterface.GraphicalComponents
{
    public class MenuItemDescription : IMenuItemDescription
    {
        /// <summary>
        /// Null text and a negative order index are stored as given. The icon array is kept by
        /// reference, so changes the caller makes to it later show through Icon.
        /// </summary>
        public MenuItemDescription(string text, int orderIndex, Guid parameterResolverId, string menuItemName = null, string shortcut = null, string submenuItemName = null, byte[] icon = null)
        {
            Text = text;
            OrderIndex = orderIndex;
            ParameterResolverId = parameterResolverId;
            MenuItemName = menuItemName;
            Shortcut = shortcut;
            SubmenuItemName = submenuItemName;
            Icon = icon;
        }

        public string Shortcut { get; }

        public string Text { get; }

        public int OrderIndex { get; }

        public Guid ParameterResolverId { get; }

        public string ItemType { get; } = "Menu";

        public string MenuItemName { get; }

        public string SubmenuItemName { get; }

        public byte[] Icon { get; }
    }
}
