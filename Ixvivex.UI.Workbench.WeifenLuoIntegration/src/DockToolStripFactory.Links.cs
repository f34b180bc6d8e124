using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.DataBinding;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.Actions;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration
{
    internal sealed partial class DockToolStripFactory
    {
        /// <summary>
        /// Asks the action whether it is enabled in the given toolbar context for the current selection.
        /// </summary>
        private bool InvokeEnabledFor(IAction action, IContext context)
        {
            return action.EnabledFor(CreateExecutionArguments(action, context));
        }

        /// <summary>
        /// Asks the action whether it is visible in the given toolbar context for the current selection.
        /// </summary>
        private bool InvokeVisibleFor(IAction action, IContext context)
        {
            return action.VisibleFor(CreateExecutionArguments(action, context));
        }

        /// <summary/>
        private IActionExecutionArguments CreateExecutionArguments(IAction action, IContext context)
        {
            List<IParameter> parameters = new List<IParameter>(action.Parameters);
            parameters.Add(new Parameter("selection", m_SelectionService.CurrentSelection));
            return new ActionExecutionArguments(this, context, m_ContextService.ActiveContexts, parameters.ToArray());
        }

        /// <summary>
        /// Lets the data link provide the item and links it; the link reads the context, the target
        /// toolbar type and the owning strip from the item's parameters.
        /// </summary>
        private ToolStripItem LinkItem(IDataLink dataLink, object context, Type greatestCommonType, ToolbarType toolBarType, ToolStrip strip)
        {
            List<IParameter> parameters = new List<IParameter>
            {
                new Parameter("context", context),
                new Parameter("targetType", toolBarType),
                new Parameter("owner", strip)
            };
            if (greatestCommonType != null)
            {
                parameters.Add(new Parameter("greatestCommonType", greatestCommonType));
            }
            ToolStripItem item = (ToolStripItem)dataLink.ProvideDefaultDestination(parameters.ToArray());
            dataLink.Link(item, parameters.ToArray());
            return item;
        }
    }
}
