/*
 * Models a UI action that wraps a command and adds its own visibility and enablement rules, parsed
 * from XML on first use. Listeners hear about changes to the icon, label, tooltip, state,
 * visibility and enablement, and about each execution. Before any change to visibility or
 * enablement is applied, it is recorded with the undo/redo manager. EnsureInitialized must run
 * before Enabled, Visible, EnabledFor or VisibleFor can give a value. Those members call it
 * themselves, and so does RegisterActionListener.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Expressions;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.UI.Actions;
using Ixvivex.UI.Internal.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using CoreIdentifiable = Ixvivex.Core.Runtime.IIdentifiable<string>;

namespace Ixvivex.UI.Internal.Actions
{
    internal sealed class Action : IAction, IUndoRedoManagerAware, ISyncable
    {
        /// <summary>
        /// One shared empty array is the default for every instance, so an action with no
        /// parameters set never returns null from Parameters.
        /// </summary>
        private static readonly IParameter[] m_EmptyParameters = new IParameter[0];

        private readonly ICommand m_Command;
        private bool m_Initialized;

        internal delegate IEvaluationReference GetEvaluationReferenceFromXml(string xml);
        internal delegate IExpression GetExpressionFromXml(string xml);

        private readonly GetEvaluationReferenceFromXml m_GetEvaluationReferenceFromXml = null;
        private readonly string m_Id;
        private ActionStyle m_Style;
        private readonly List<IActionListener> m_Listeners = new List<IActionListener>();

        /// <summary>
        /// Unless it is set, the order index holds the largest int value.
        /// </summary>
        private int m_OrderIndex = int.MaxValue;
        private string m_IconId = string.Empty;
        private string m_Label = string.Empty;
        private string m_ParentId = string.Empty;
        private string m_Tooltip = string.Empty;
        private string m_Group = string.Empty;
        private State m_InitialState;

        private State m_State;
        private bool m_LazyEnabled;
        /// <summary>
        /// Replaced, not copied, by the Parameters setter.
        /// </summary>
        private IParameter[] m_Parameters = m_EmptyParameters;
        private readonly string m_EnablementExpression = null;
        /// <summary>
        /// The two evaluation references come from XML. Their expressions drive the cached Visible
        /// and Enabled values, and the matching clones serve the per-argument checks.
        /// </summary>
        private IEvaluationReference m_LazyEnablement;
        private IExpression m_LazyEnabledFor;

        private bool m_LazyVisible;
        private readonly string m_VisibilityExpression;
        private IEvaluationReference m_LazyVisibility;
        private IExpression m_LazyVisibleFor;

        internal Action(string id, ICommand command, GetEvaluationReferenceFromXml getEvaluationReferenceFromXml,
            string visibilityExpression, string enablementExpression)
        {
            m_Id = id;
            m_Command = command;
            m_GetEvaluationReferenceFromXml = getEvaluationReferenceFromXml;
            m_VisibilityExpression = visibilityExpression;
            m_EnablementExpression = enablementExpression;
        }

        #region Implementation of IAction

        public string Id => m_Id;

        public string CommandId => m_Command.Id;

        public int OrderIndex { get => m_OrderIndex; set => m_OrderIndex = value; }

        public string IconId
        {
            get => m_IconId;
            set
            {
                if (m_IconId != value)
                {
                    m_IconId = value;
                    NotifyListeners((listener) => listener.IconIdChanged(this));
                }
            }
        }

        public string Label
        {
            get => m_Label;
            set
            {
                if (m_Label != value)
                {
                    m_Label = value;
                    NotifyListeners((listener) => listener.LabelChanged(this));
                }
            }
        }

        public string ParentId { get => m_ParentId; set => m_ParentId = value; }

        public string Tooltip
        {
            get => m_Tooltip;
            set
            {
                if (m_Tooltip != value)
                {
                    m_Tooltip = value;
                    NotifyListeners((listener) => listener.ToolTipChanged(this));
                }
            }
        }

        public ActionStyle Style { get => m_Style; set => m_Style = value; }

        public State InitialState { get => m_InitialState; set => m_InitialState = value; }

        public State State
        {
            get => m_State;
            set
            {
                if (m_State == value)
                {
                    return;
                }

                m_State = value;
                NotifyListeners((listener) => listener.StateChanged(this));
            }
        }

        public string Group { get => m_Group; set => m_Group = value; }

        public bool Enabled
        {
            get
            {
                EnsureInitialized();
                return m_LazyEnabled;
            }

            private set
            {
                if (m_LazyEnabled != value)
                {
                    // The old and new values are recorded before the field changes. The undo
                    // callback writes the field directly, so undo or redo does not notify
                    // listeners.
                    NotifyUndoRedoManager(m_LazyEnabled, value,
                        "Enablement", (v) => { m_LazyEnabled = v; });
                    m_LazyEnabled = value;
                    NotifyListeners((listener) => listener.EnabledChanged(this));
                }
            }
        }

        private bool EvaluateExpression(IExpression expression, IActionExecutionArguments argumentsOrNull)
        {
            // With no arguments, the action itself is the default variable. Otherwise the
            // activation data of the source context takes that role.
            var context = new EvaluationContext {DefaultVariable = argumentsOrNull == null ? this : argumentsOrNull.SourceContext.ActivationData};
            AddParametersToContext(argumentsOrNull, context);
            return expression.Evaluate(context).Value == EvaluationResultValue.True;
        }

        private void AddParametersToContext(IActionExecutionArguments argumentsOrNull, IEvaluationContext context)
        {
            // The action's own parameters go in first, and argument parameters with the same id
            // overwrite them. For example, if the action has "mode"="a" and the arguments have
            // "mode"="b", the variable is "b". Duplicate ids among the action's own parameters
            // make ToDictionary throw.
            var parameters = Parameters.ToDictionary(p => p.Id, p => p.Value);
            if (argumentsOrNull != null)
            {
                context.AddContexts(argumentsOrNull.ActiveContexts);
                foreach (var item in argumentsOrNull.Parameters)
                {
                    parameters[item.Id] = item.Value;
                }
            }
            foreach (var entry in parameters)
            {
                context.AddVariable(entry.Key, entry.Value);
            }
        }

        public bool EnabledFor(IActionExecutionArguments arguments)
        {
            EnsureInitialized();
            // The action's expression is evaluated first, and the command is asked only when that
            // expression is true. Null arguments never reach the command and yield false.
            return
                EvaluateExpression(m_LazyEnabledFor, arguments) &&
                arguments != null &&
                m_Command.EnabledFor(new CommandExecutionArguments(arguments.SourceContext, arguments.ActiveContexts,
                                             arguments.Parameters, arguments.Trigger));
        }

        public bool Visible
        {
            get
            {
                EnsureInitialized();
                return m_LazyVisible;
            }

            private set
            {
                if (m_LazyVisible != value)
                {
                    // This follows the same order as Enabled. The undo entry comes first, and then
                    // the field changes and listeners are notified.
                    NotifyUndoRedoManager(m_LazyVisible, value,
                        "Visibility", (v) => { m_LazyVisible = v; });
                    m_LazyVisible = value;
                    NotifyListeners((listener) => listener.VisibleChanged(this));
                }
            }
        }

        public bool VisibleFor(IActionExecutionArguments arguments)
        {
            EnsureInitialized();
            // This evaluates the cloned expression with the given arguments, not the reference's
            // own instance. The command is not consulted, unlike EnabledFor.
            return EvaluateExpression(m_LazyVisibleFor, arguments);
        }

        public IParameter[] Parameters
        {
            get => m_Parameters;
            set => m_Parameters = value;
        }

        public bool TryGetParameter(string id, out IParameter parameter)
        {
            // A linear scan that returns the first parameter whose id matches. If none match, it
            // gives null and false.
            foreach (var item in Parameters)
            {
                if (item.Id == id)
                {
                    parameter = item;
                    return true;
                }
            }

            parameter = null;
            return false;
        }

        #endregion Implementation of IAction

        #region Overrides of Object

        public override string ToString()
        {
            return $"{Id} (command {CommandId}, label {Label})";
        }

        #endregion Overrides of Object

        #region Implementation of ISyncable

        public void Sync()
        {
            // The listener list is copied first, so a listener may register or unregister during
            // Sync without breaking the loop.
            foreach (var listener in m_Listeners.ToArray())
            {
                if (listener is ISyncable syncable)
                {
                    syncable.Sync();
                }
            }
        }

        #endregion
        #region Implementation of IActionManager

        public IStatus Execute(IActionExecutionArguments argumentsOrNull)
        {
            // Execute passes its arguments to EnabledFor, so the null checks in the expression
            // helpers do not make a null argument valid here. A null argument makes EnabledFor
            // return false, so execution is aborted before the command's arguments are built.
            if (!EnabledFor(argumentsOrNull))
            {
                return Status.CreateOperationAborted(string.Format(Messages.ExecuteActionAborted, Group, Id));
            }

            // The command must be defined before it runs. An undefined command gives a failed
            // status, whereas a disabled action gives an aborted one.
            if (!m_Command.Defined)
            {
                return Status.CreateOperationFailed(string.Format(
                    Messages.ExecuteActionFailed, Id, m_Command.Id));
            }

            var status = m_Command.Execute(new CommandExecutionArguments(argumentsOrNull.SourceContext,
                argumentsOrNull.ActiveContexts, argumentsOrNull.Parameters, argumentsOrNull.Trigger));

            // Listeners are told about the execution after the command returns, whatever status it
            // reports.
            NotifyListeners((listener) => listener.Executed(this));

            return status;
        }

        public void RegisterActionListener(IActionListener listener)
        {
            // Initializing first means a new listener only hears about later changes, not the
            // initial evaluation.
            EnsureInitialized();
            // Registering the same listener twice trips this assertion.
            Trace.Assert(!m_Listeners.Contains(listener));
            m_Listeners.Add(listener);
        }

        #endregion Implementation of IActionManager

        internal void EnsureInitialized()
        {
            // Later calls return at once, so the XML is parsed and the event handlers are attached
            // only once per instance.
            if (m_Initialized)
            {
                return;
            }

            //Visible
            m_LazyVisibility = m_GetEvaluationReferenceFromXml(m_VisibilityExpression);
            // Whenever the reference's context changes, the cached visibility is re-evaluated
            // without arguments. The Visible setter raises notifications only when the result
            // differs.
            m_LazyVisibility.EvaluationContextChanged += (sender, e) => { Visible = EvaluateExpression(m_LazyVisibility.Expression, null); };
            m_LazyVisibleFor = m_LazyVisibility.Expression.Clone();
            // NotifyUndoRedoManager returns early while m_Initialized is still false, so this
            // initial assignment creates no undo entry.
            Visible = EvaluateExpression(m_LazyVisibility.Expression, null);

            // Enabled
            void UpdateEnabled() => Enabled = EvaluateExpression(m_LazyEnablement.Expression, null) && m_Command.Enabled;

            m_LazyEnablement = m_GetEvaluationReferenceFromXml(m_EnablementExpression);
            m_LazyEnablement.EvaluationContextChanged += (sender, e) => { UpdateEnabled(); };
            m_LazyEnabledFor = m_LazyEnablement.Expression.Clone();

            // A change to the command's enablement recomputes the combined value, just as an
            // expression context change does.
            m_Command.EnabledChanged += (sender1, e1) => { UpdateEnabled(); };
            UpdateEnabled();

            // This is set only after both values have been computed. Only later changes reach the
            // undo/redo manager.
            m_Initialized = true;
        }

        public void UnregisterActionListener(IActionListener listener)
        {
            // Removing a listener that was never registered does nothing.
            m_Listeners.Remove(listener);
        }

        private void NotifyListeners(Action<IActionListener> notifyMethod)
        {
            // Each listener is notified from a snapshot of the list. Listeners that register or
            // unregister during a callback do not affect the current round.
            foreach (var listener in m_Listeners.ToArray())
            {
                notifyMethod(listener);
            }
        }

        #region Implementation of IUndoRedoManagerAware

        public IUndoRedoManager UndoRedoManager { get; set; }

        private void NotifyUndoRedoManager<T>(T oldValue, T newValue, [Localizable(false)]string propertyName, Action<T> action)
        {
            // Changes made before initialization finishes, or with no manager attached, are not
            // recorded.
            if (!m_Initialized)
            {
                return;
            }

            if (UndoRedoManager == null)
            {
                return;
            }

            // Changes to the undo and redo actions themselves are not recorded, nor is any change
            // made while an undo or redo is running.
            if (Id == "ixvivex.ui.workbench.actions.undo" || Id == "ixvivex.ui.workbench.actions.redo" ||
                UndoRedoManager.UndoRedoInProgress)
            {
                return;
            }

            // Each recorded change gets its own transaction. It is described by the property name
            // and the label, hidden by MakeInvisible, and committed straight after the single
            // property action is added.
            var transaction = UndoRedoManager.CreateTransaction(string.Format(Messages.TransactionDescriptionPropertyChanged,
                                                                       propertyName, Label));
            transaction.MakeInvisible();
            UndoRedoManager.AddUndoRedoAction(
                new UndoRedoPropertyAction<T>(oldValue, newValue, action, this));
            transaction.Commit();
        }

        #endregion
    }
}
