/*
 * Describes one user interface entry point for a plugin action: a main or context menu item, a
 * separator, a double-click binding or a toolbar button. Static factories fill the private-setter
 * properties for each kind and leave the rest at their defaults, and SetChildren attaches nested
 * elements afterwards. The Type property drives TypeName, which ActionParameterContainer exposes
 * as its Sender. Optional handler ids default to null, and the parameter resolver id defaults to
 * default(Guid), whenever the caller leaves them out.
 */
using System;
using Vellalia.eSankey.Plugin.Contract.UserInterface.Actions;

namespace Vellalia.eSankey.Plugin.Contract.UserInterface.GraphicalComponents
{
    public class ActionElement 
    {
        /// <summary>
        /// Type Menu with text, order and handlers only; no Action, image, tooltip or shortcut is
        /// set, so the element carries no Action and nested items are attached with SetChildren.
        /// </summary>
        public static ActionElement CreateMainMenu(
            string text, 
            int orderIndex,
            EnablementHandlerId enablementHandlerId = null,
            VisibilityHandlerId visibilityHandlerId = null,
            Guid parameterResolverId = default(Guid))
        {
            return new ActionElement
            {
                Type = ActionElementType.Menu,
                Text = text,
                OrderIndex = orderIndex,
                EnablementHandlerId = enablementHandlerId,
                VisibilityHandlerId = visibilityHandlerId,
                ParameterResolverId = parameterResolverId,
            };
        }

        /// <summary>
        /// Also Type Menu, but with an Action plus image, shortcut and tooltip. Unlike the other
        /// menu factories, parameterResolverId comes before the handler ids here, so positional
        /// arguments must follow this order; named arguments avoid mixing them up.
        /// </summary>
        public static ActionElement CreateActionSubMenu(
            string text, 
            int orderIndex, 
            IAction action, 
            Guid parameterResolverId = default(Guid),
            EnablementHandlerId enablementHandlerId = null,
            VisibilityHandlerId visibilityHandlerId = null,
            byte[] image = null, 
            string shortcut = null,
            string tooltip = null)
        {
            return new ActionElement
            {
                Type = ActionElementType.Menu,
                Text = text,
                OrderIndex = orderIndex,
                Tooltip = tooltip,
                Shortcut = shortcut,
                Image = image,
                Action = action,
                ParameterResolverId = parameterResolverId,
                EnablementHandlerId = enablementHandlerId,
                VisibilityHandlerId = visibilityHandlerId,
            };
        }

        /// <summary>
        /// Type Menu with image and tooltip but no Action or shortcut; the three menu factories
        /// share one Type and differ only in which properties they set.
        /// </summary>
        public static ActionElement CreateParentSubMenu(
            string text, 
            int orderIndex,
            EnablementHandlerId enablementHandlerId = null,
            VisibilityHandlerId visibilityHandlerId = null,
            Guid parameterResolverId = default(Guid), 
            byte[] image = null,
            string tooltip = null)
        {
            return new ActionElement
            {
                Type = ActionElementType.Menu,
                Text = text,
                OrderIndex = orderIndex,
                Tooltip = tooltip,
                Image = image,
                EnablementHandlerId = enablementHandlerId,
                VisibilityHandlerId = visibilityHandlerId,
                ParameterResolverId = parameterResolverId,
            };
        }

        /// <summary>
        /// Type DynamicMenu; the element holds an IDynamicActionProvider instead of an Action.
        /// </summary>
        public static ActionElement CreateDynamicMainMenu(
            string text, 
            int orderIndex,
            IDynamicActionProvider dynamicActionProvider,
            EnablementHandlerId enablementHandlerId = null,
            VisibilityHandlerId visibilityHandlerId = null,
            Guid parameterResolverId = default(Guid))
        {
            return new ActionElement
            {
                Type = ActionElementType.DynamicMenu,
                Text = text,
                OrderIndex = orderIndex,
                DynamicActionProvider = dynamicActionProvider,
                EnablementHandlerId = enablementHandlerId,
                VisibilityHandlerId = visibilityHandlerId,
                ParameterResolverId = parameterResolverId,
            };
        }

        /// <summary>
        /// Same as CreateDynamicMainMenu, plus image and tooltip.
        /// </summary>
        public static ActionElement CreateDynamicSubMenu(
            string text, 
            int orderIndex,
            IDynamicActionProvider dynamicActionProvider,
            EnablementHandlerId enablementHandlerId = null,
            VisibilityHandlerId visibilityHandlerId = null,
            Guid parameterResolverId = default(Guid), 
            byte[] image = null,
            string tooltip = null)
        {
            return new ActionElement
            {
                Type = ActionElementType.DynamicMenu,
                Text = text,
                OrderIndex = orderIndex,
                Tooltip = tooltip,
                Image = image,
                DynamicActionProvider = dynamicActionProvider,
                EnablementHandlerId = enablementHandlerId,
                VisibilityHandlerId = visibilityHandlerId,
                ParameterResolverId = parameterResolverId,
            };
        }

        /// <summary>
        /// Separators get Text "-" and no enablement handler id, only a visibility handler id.
        /// </summary>
        public static ActionElement CreateMenuSeparator(
            int orderIndex,
            VisibilityHandlerId visibilityHandlerId = null,
            Guid parameterResolverId = default(Guid))
        {
            return new ActionElement
            {
                Type = ActionElementType.MenuSeparator,
                Text = "-",
                OrderIndex = orderIndex,
                VisibilityHandlerId = visibilityHandlerId,
                ParameterResolverId = parameterResolverId,
            };
        }

        /// <summary>
        /// Type ContextMenu with an Action, stored together with the given ContextMenuType; as in
        /// CreateActionSubMenu, parameterResolverId precedes the handler ids.
        /// </summary>
        public static ActionElement CreateActionContextMenu(
            string text, 
            int orderIndex, 
            ContextMenuType contextMenuType,
            IAction action, 
            Guid parameterResolverId = default(Guid),
            EnablementHandlerId enablementHandlerId = null,
            VisibilityHandlerId visibilityHandlerId = null,
            byte[] image = null, 
            string shortcut = null,
            string tooltip = null)
        {
            return new ActionElement
            {
                Type = ActionElementType.ContextMenu,
                Text = text,
                OrderIndex = orderIndex,
                ContextMenuType = contextMenuType,
                Tooltip = tooltip,
                Shortcut = shortcut,
                Image = image,
                Action = action,
                ParameterResolverId = parameterResolverId,
                EnablementHandlerId = enablementHandlerId,
                VisibilityHandlerId = visibilityHandlerId,
            };
        }

        /// <summary>
        /// Context-menu parent without an Action; unlike CreateParentSubMenu, it also accepts a
        /// shortcut.
        /// </summary>
        public static ActionElement CreateParentContextMenu(
            string text, 
            int orderIndex,
            ContextMenuType contextMenuType, 
            EnablementHandlerId enablementHandlerId = null,
            VisibilityHandlerId visibilityHandlerId = null,
            Guid parameterResolverId = default(Guid),
            byte[] image = null,
            string shortcut = null,
            string tooltip = null)
        {
            return new ActionElement
            {
                Type = ActionElementType.ContextMenu,
                Text = text,
                OrderIndex = orderIndex,
                ContextMenuType = contextMenuType,
                Tooltip = tooltip,
                Shortcut = shortcut,
                Image = image,
                EnablementHandlerId = enablementHandlerId,
                VisibilityHandlerId = visibilityHandlerId,
                ParameterResolverId = parameterResolverId,
            };
        }

        /// <summary>
        /// Type ContextMenuSeparator with Text "-", and it records the ContextMenuType as well.
        /// </summary>
        public static ActionElement CreateContextMenuSeparator(
            int orderIndex, 
            ContextMenuType contextMenuType,
            VisibilityHandlerId visibilityHandlerId = null,
            Guid parameterResolverId = default(Guid))
        {
            return new ActionElement
            {
                Type = ActionElementType.ContextMenuSeparator,
                Text = "-",
                OrderIndex = orderIndex,
                ContextMenuType = contextMenuType,
                VisibilityHandlerId = visibilityHandlerId,
                ParameterResolverId = parameterResolverId,
            };
        }
        
        /// <summary>
        /// Only Type, Action, DoubleClickContext and the resolver id are set: Text and the handler
        /// ids stay null, and OrderIndex stays 0.
        /// </summary>
        public static ActionElement CreateDoubleClick(IAction action, DoubleClickContext context,
            Guid parameterResolverId = default(Guid))
        {
            return new ActionElement
            {
                Type = ActionElementType.DoubleClick,
                Action = action,
                DoubleClickContext = context,
                ParameterResolverId = parameterResolverId,
            };
        }

        /// <summary>
        /// Toolbar buttons take a required image and set no Text, so Text stays null; the tooltip
        /// and shortcut are the only text they carry.
        /// </summary>
        public static ActionElement CreateToolbarButton(
            int orderIndex,
            IAction action, 
            byte[] image,
            Guid parameterResolverId = default(Guid),
            EnablementHandlerId enablementHandlerId = null,
            VisibilityHandlerId visibilityHandlerId = null,
            string shortcut = null,
            string tooltip = null)
        {
            return new ActionElement
            {
                Type = ActionElementType.ToolbarButton,
                OrderIndex = orderIndex,
                Tooltip = tooltip,
                Shortcut = shortcut,
                Image = image,
                Action = action,
                ParameterResolverId = parameterResolverId,
                EnablementHandlerId = enablementHandlerId,
                VisibilityHandlerId = visibilityHandlerId,
            };
        }
        
        /// <summary>
        /// Like the other separators: Text "-" and a visibility handler only.
        /// </summary>
        public static ActionElement CreateToolbarSeparator(
            int orderIndex,
            VisibilityHandlerId visibilityHandlerId = null,
            Guid parameterResolverId = default(Guid))
        {
            return new ActionElement
            {
                Type = ActionElementType.ToolbarSeparator,
                Text = "-",
                OrderIndex = orderIndex,
                VisibilityHandlerId = visibilityHandlerId,
                ParameterResolverId = parameterResolverId,
            };
        }

        /// <summary>
        /// Null for toolbar buttons and double-click bindings, and "-" for every separator kind.
        /// </summary>
        public string Text { get; private set; }
        public string Tooltip { get; private set; }
        public string Shortcut { get; private set; }
        /// <summary>
        /// Holds the caller's orderIndex without range checks; negative and duplicate values are
        /// stored as given.
        /// </summary>
        public int OrderIndex{ get; private set; }
        /// <summary>
        /// The byte array is stored by reference, so changes made to it after creation show through
        /// this property.
        /// </summary>
        public byte[] Image { get; private set; }
        public ActionElementType Type { get; private set; }
        public IAction Action { get; private set; }
        public IDynamicActionProvider DynamicActionProvider { get; private set; }
        /// <summary>
        /// Left at default(Guid) by every factory call that omits parameterResolverId.
        /// </summary>
        public Guid ParameterResolverId { get; private set; }
        public ContextMenuType ContextMenuType { get; private set; }
        public DoubleClickContext DoubleClickContext { get; private set; }
        /// <summary>
        /// Null when the caller passed no enablement handler; separators and double-click bindings
        /// always have null here.
        /// </summary>
        public EnablementHandlerId EnablementHandlerId { get; private set; }
        public VisibilityHandlerId VisibilityHandlerId { get; private set; }
        
        /// <summary>
        /// Null until SetChildren is called; no factory sets it.
        /// </summary>
        public ActionElement[] Children { get; private set; }

        /// <summary>
        /// Maps each Type to a sender name; separators and dynamic kinds share the name of their
        /// menu family, so a MenuSeparator reports "Menu" and a ContextMenuSeparator reports
        /// "ContextMenu".
        /// </summary>
        public string TypeName
        {
            get
            {
                switch (Type)
                {
                    case ActionElementType.Menu:
                    case ActionElementType.DynamicMenu:
                    case ActionElementType.MenuSeparator:
                        return "Menu";
                    case ActionElementType.ContextMenu:
                    case ActionElementType.DynamicContextMenu:
                    case ActionElementType.ContextMenuSeparator:
                        return "ContextMenu";
                    case ActionElementType.DoubleClick:
                        return "DoubleClick";
                    case ActionElementType.ToolbarButton:
                        return "ToolbarButton";
                    case ActionElementType.ToolbarSeparator:
                        return "ToolbarSeparator";
                    // Any value outside the listed cases, such as an integer cast to
                    // ActionElementType, throws ArgumentOutOfRangeException, and so does
                    // ActionParameterContainer.Sender for such an element.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Replaces any earlier children with the given array, stored as is with null allowed, and
        /// returns the same instance so it can be chained onto a factory call, as in
        /// CreateParentSubMenu("Tools", 1).SetChildren(new[] { ... }).
        /// </summary>
        public ActionElement SetChildren(ActionElement[] children)
        {
            Children = children;
            return this;
        }
    }
}
