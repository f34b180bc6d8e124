using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.Actions;
using System.Globalization;

namespace Ixvivex.UI.Internal.Actions
{
    /// <summary>
    /// Building of the Action instances: from their configurations, remembered by id, or
    /// transient.
    /// </summary>
    internal sealed partial class ActionService
    {
        #region Actions (creation)

        /// <summary>
        /// An overwrite takes every setting it leaves out from the action it refers to; it fails
        /// when that action is not configured. The action is remembered under the configuration's Id, so later requests
        /// return the same instance.
        /// </summary>
        private bool TryCreateAndRememberAction(ActionConfiguration configuration, out Action action)
        {
            action = null;
            if (configuration.Overwrite && !TryCopyOverwriteActionConfiguration(configuration))
            {
                return false;
            }

            ICommand command = m_CommandService.GetCommand(configuration.CommandId);
            action = CreateAction(configuration.Id, command, configuration.VisibilityExpression, configuration.EnablementExpression);
            action.OrderIndex = configuration.OrderIndex;
            action.IconId = configuration.IconId;
            action.Label = configuration.Label;
            action.ParentId = configuration.Parent ?? string.Empty;
            action.Tooltip = configuration.Tooltip;
            action.Style = configuration.Style.GetValueOrDefault();
            action.InitialState = configuration.InitialState.GetValueOrDefault();
            action.State = action.InitialState;
            action.Group = configuration.Group;
            action.Parameters = m_ParameterManager.Convert(configuration.Parameters);

            ActionInstances.Add(action.Id, action);

            if (this.Log.IsDebugEnabled)
            {
                this.Log.DebugFormat(CultureInfo.InvariantCulture, "Created action '{0}'.", action);
            }

            return true;
        }

        /// <summary>
        /// A transient action is neither remembered nor found by id; it is always visible and
        /// enabled while its command is.
        /// </summary>
        public IAction CreateTransientAction(string id, ActionStyle actionStyle, ICommand command,
            string label, int orderIndex, IParameter[] parameters)
        {
            Action action = CreateAction(id, command, string.Empty, string.Empty);
            action.Style = actionStyle;
            action.Label = label;
            action.OrderIndex = orderIndex;
            action.Parameters = parameters;
            return action;
        }

        /// <summary>
        /// An empty expression means always true. The service listens to every action, so the
        /// functional action groups learn of its executions.
        /// </summary>
        private Action CreateAction(string id, ICommand command, string visibilityExpression, string enablementExpression)
        {
            var action = new Action(id, command, m_ExpressionEvaluationService.Xml2Reference,
                string.IsNullOrEmpty(visibilityExpression) ? AlwaysTrueExpressionXml : visibilityExpression,
                string.IsNullOrEmpty(enablementExpression) ? AlwaysTrueExpressionXml : enablementExpression);
            action.UndoRedoManager = m_UndoRedoManager;
            action.RegisterActionListener(m_ActionServiceActionListener);
            return action;
        }

        #endregion Actions (creation)
    }
}
