using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.Actions;

namespace Ixvivex.UI.Workbench
{
    /// <summary>
    /// Turns toolbar descriptions and actions into Windows Forms strips and items.
    /// </summary>
    [Experimental("Untested")]
    public interface IToolbarFactory
    {
        /// <summary>
        /// Creates a strip from the given <see cref="IToolbarPart"/>.
        /// </summary>
        /// <param name="toolbarPart">Describes the ToolStrip we want to create.</param>
        /// <returns>Returns the materialized instance.</returns>
        ToolStrip CreateToolStrip(IToolbarPart toolbarPart);

        /// <summary>
        /// The strip type needs a public parameterless constructor, because the factory creates it
        /// itself.
        /// </summary>
        T CreateToolbar<T>(object context, ToolbarType toolbarType) where T : ToolStrip, new();

        /// <summary>
        /// Creates <see cref="ToolStripItem">tool bar items</see> for the
        /// given context.
        /// </summary>
        /// <param name="context">The workbench context that will be used by the items click-event handler.
        /// <seealso cref="ActionHandler.SyncHandledWorkbenchContext"/></param>
        /// <param name="parameters">Array of information for creation of toolbar items</param>
        /// <returns>An array of tool bar items.</returns>
        ToolStripItem[] CreateToolbarItems(object context, params IParameter[] parameters);

        /// <summary>
        /// Creates <see cref="ToolStripItem">tool bar items</see> from the
        ///  given enumerable of workbench context objects.
        /// </summary>
        /// <param name="contexts">An enumerable of context objects that must be handled by the actions to be
        /// visible in the resulting lists.</param>
        /// <param name="parameters">Array of information for creation of toolbar items</param>
        /// <returns>An array of tool bar items.</returns>
        ToolStripItem[] CreateToolbarItems(IEnumerable contexts, params IParameter[] parameters);

        /// <summary>
        /// Creates a <see cref="ToolStripItem">tool bar item</see> from the given action.
        /// </summary>
        /// <param name="action">The action to create the item from.</param>
        /// <param name="context">The workbench context that will be used by the action handler.
        /// <seealso cref="ActionHandler.SyncHandledWorkbenchContext"/></param>
        /// <param name="toolBarType">Belongs to toolbar</param>
        /// <param name="strip">Belongs to Strip</param>
        /// <returns>A toolbar item.</returns>
        ToolStripItem CreateToolbarItem(IAction action, object context, ToolbarType toolBarType, ToolStrip strip);
    }
}
