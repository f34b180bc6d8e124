/*
 * Loads action and functional-group configurations from the "ixvivex.ui.actions" extension point
 * when the service starts, and answers requests for the actions that apply to a target. A target
 * is either a string id or an object whose type names select the actions. Configurations are
 * indexed by id and by target. Per-type id lists are cached, and requests resolve ids to Action
 * objects, creating them from configuration when no instance exists yet. Object requests keep only
 * actions visible for the object and trim stray separators. Root and child variants filter the
 * result by ParentId. All maps are filled in StartCore and emptied in StopCore, so lookups before
 * start find nothing.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.Expressions;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.Actions;
using Ixvivex.UI.Internal.Resources;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Ixvivex.UI.Internal.Actions
{

    /// <summary>
    /// ActionService's purpose is to create 'Actions' from 'actionObject extensions'
    /// </summary>
    [Service(typeof(IActionService), typeof(ActionService), "ixvivex.ui.actionService", "ixvivex.ui.internal", Name = OriginalName)]
    [ExtensionPoint("ixvivex.ui.actions.functionalActionGroups.behaviors", "ixvivex.ui.internal")]
    [LabelDecorator("actionService.labeler", IconId = "defaulticons.service.png")]
    internal sealed partial class ActionService : Service, IActionService
    {

        #region Constants

        private const string OriginalName = "Action Service";

        /// <summary>
        /// Shared empty result, returned whenever a target has no mapped actions.
        /// </summary>
        private static readonly IAction[] EmptyActions = new IAction[0];

        /// <summary>
        /// An empty filter means that no action id is excluded.
        /// </summary>
        private static readonly string[] EmptyFilter = new string[0];

        internal const string AlwaysTrueExpressionXml = "<true/>";
        internal const string AlwaysFalseExpressionXml = "<false/>";

        #endregion Constants

        #region Fields

        private readonly ICommandService m_CommandService;
        private readonly IExtensionRegistry m_ExtensionRegistry;

        private readonly IParameterManager m_ParameterManager;
        private readonly ActionServiceActionListener m_ActionServiceActionListener;
        private readonly FunctionalActionGroupManager m_FunctionalActionGroupManager;
        private readonly IExpressionEvaluationService m_ExpressionEvaluationService;
        private readonly IUndoRedoManager m_UndoRedoManager;
        private readonly IContextService m_ContextService;
        /// <summary>
        /// Maps a target id to action ids in registration order. Plain configurations contribute
        /// their own Id and reference configurations contribute their RefId. An id appears at most
        /// once per target.
        /// </summary>
        private readonly Dictionary<string, List<string>> m_ActionsByTargetMap = new Dictionary<string, List<string>>();
        /// <summary>
        /// Caches, per runtime type, the action ids collected from all of that type's target names.
        /// An entry stays until Clear.
        /// </summary>
        private readonly Dictionary<Type, List<string>> m_ObjectActionsByType = new Dictionary<Type, List<string>>();
        /// <summary>
        /// Holds only non-reference configurations, and each Id appears at most once; AddActionSet
        /// throws on a repeat.
        /// </summary>
        private readonly Dictionary<string, ActionConfiguration> m_ConfigurationByIdMap = new Dictionary<string, ActionConfiguration>();

        /// <summary>
        /// Existing Action objects by id, consulted before any new one is built from configuration.
        /// </summary>
        private readonly IDictionary<string, Action> m_ActionInstances = new Dictionary<string, Action>();

        #endregion

        #region Properties

        /// <summary>
        /// The functional action group manager is built through the object builder as a transient,
        /// so this service owns its own instance and clears it on stop.
        /// </summary>
        public ActionService(IExtensionRegistry registry, ICommandService commandService,
            IParameterManager parameterManager, IExpressionEvaluationService expressionEvaluationService, IObjectBuilderService objectBuilderService,
            IUndoRedoManager undoRedoManager, IContextService contextService)
        {
            m_ExtensionRegistry = registry;
            m_CommandService = commandService;
            m_ParameterManager = parameterManager;
            m_ActionServiceActionListener = new ActionServiceActionListener(this);
            m_ExpressionEvaluationService = expressionEvaluationService;
            m_UndoRedoManager = undoRedoManager;
            m_ContextService = contextService;
            m_FunctionalActionGroupManager = objectBuilderService.BuildTransient<FunctionalActionGroupManager>(typeof(FunctionalActionGroupManager));
        }

        /// <summary>
        /// Exposes the group instances held by the manager, which the action listener walks after
        /// each execution.
        /// </summary>
        public IEnumerable<IFunctionalActionGroup> FunctionalActionGroups
        {
            get { return m_FunctionalActionGroupManager.FunctionalActionGroupInstances.Values; }
        }

        private IDictionary<string, Action> ActionInstances
        {
            get { return m_ActionInstances; }
        }

        #endregion Properties

        #region Private Methods

        /// <summary>
        /// Empties every index, including the per-type cache and the group manager, so that a later
        /// start rebuilds everything from the extension registry.
        /// </summary>
        private void Clear()
        {
            m_ActionsByTargetMap.Clear();
            m_ObjectActionsByType.Clear();
            m_ConfigurationByIdMap.Clear();
            m_ActionInstances.Clear();
            m_FunctionalActionGroupManager.Clear();
        }

     
        /// <summary>
        /// Each configuration is first bound to the extension that declared the set, then
        /// validated. The first failure aborts the whole set with a PlatformConfigurationException,
        /// and configurations already added from it stay registered.
        /// </summary>
        private void AddActionSet(ActionSet actionSet)
        {
            foreach (ActionConfiguration actionConfiguration in actionSet.Configurations)
            {
                actionConfiguration.Configure(actionSet.DeclaringExtension);

                IStatus status = actionConfiguration.Validate();

                if (!status.Succeeded)
                {
                    throw new Ixvivex.Core.Runtime.PlatformConfigurationException(string.Format(CultureInfo.InvariantCulture, Messages.AddActionSetFailedAction, actionSet, status.Message));
                }

                // Only plain configurations get an id entry, and a second plain configuration with
                // the same Id is an error. References are mapped to their target only, under the
                // id they point at.
                if (!actionConfiguration.IsReference)
                {
                    if (m_ConfigurationByIdMap.TryGetValue(actionConfiguration.Id, out ActionConfiguration _))
                    {
                        throw new Ixvivex.Core.Runtime.PlatformConfigurationException(string.Format(CultureInfo.InvariantCulture, Messages.AddActionSetIdAlreadyExists, actionConfiguration.Id));
                    }
                    MapActionConfigurationToTarget(actionConfiguration);
                    m_ConfigurationByIdMap.Add(actionConfiguration.Id, actionConfiguration);
                }
                else
                {
                    MapActionConfigurationToTarget(actionConfiguration);
                }
            }

            // Group configurations are bound and validated the same way, then handed to the
            // manager. Their member actions are attached later in StartCore, once every set is
            // loaded.
            foreach (FunctionalActionGroupConfiguration functionalActionGroupConfiguration in actionSet.FunctionalActionGroups)
            {
                functionalActionGroupConfiguration.Configure(actionSet.DeclaringExtension);

                IStatus status = FunctionalActionGroupConfiguration.Validate();

                if (!status.Succeeded)
                {
                    throw new Ixvivex.Core.Runtime.PlatformConfigurationException(string.Format(CultureInfo.InvariantCulture, Messages.AddActionSetFailedFunctionalActionGroup, actionSet, status.Message));
                }

                m_FunctionalActionGroupManager.AddFunctionalActionGroupConfiguration(functionalActionGroupConfiguration);
            }
        }

        /// <summary>
        /// Adds the configuration's action id to its target's list, creating the list on first use.
        /// A repeat for the same target is logged as a warning and dropped instead of throwing.
        /// </summary>
        private void MapActionConfigurationToTarget(ActionConfiguration configuration)
        {
            string target = configuration.TargetId;
            string actionId = configuration.IsReference ? configuration.RefId : configuration.Id;

            if (m_ActionsByTargetMap.TryGetValue(target, out List<string> actionIds))
            {
                if (actionIds.Contains(actionId))
                {
                    this.Log.WarnFormat("An action with Id '{0}' already exists for target '{1}'.", actionId, target);
                    return;
                }
                actionIds.Add(actionId);
            }
            else
            {
                actionIds = new List<string> { actionId };
                m_ActionsByTargetMap.Add(target, actionIds);
            }
        }

        #region Actions (public)

        /// <summary>
        /// Returns a new array copied from the id map, so changing the array does not touch the
        /// service's state.
        /// </summary>
        [HierarchyDecoratorCategory("Configurations", "ixvivex.ui.internal.hierarchyDecorators.action2service")]
        public ActionConfiguration[] Configurations
        {
            get
            {
                var configurations = new ActionConfiguration[m_ConfigurationByIdMap.Values.Count];
                m_ConfigurationByIdMap.Values.CopyTo(configurations, 0);
                return configurations;
            }
        }

        /// <summary>
        /// A string instance is treated as a target id and the parameters are then unused. Any
        /// other object is resolved through its runtime type, with visibility checks.
        /// </summary>
        public IAction[] CreateActions(object instance, params IParameter[] parameters)
        {
            if (instance == null)
            {
                throw new ArgumentNullException(nameof(instance));
            }

            if (instance is string)
            {
                return CreateActions(instance.ToString(), EmptyFilter);
            }

            return CreateActions(instance.GetInstanceType(), instance, parameters);
        }

        /// <summary>
        /// String-target lookup without any visibility check or separator trimming. Ids that have
        /// neither an existing instance nor a plain configuration are skipped with a debug message,
        /// as are ids whose creation fails.
        /// </summary>
        public IAction[] CreateActions(string targetId)
        {
            if (!m_ActionsByTargetMap.TryGetValue(targetId, out List<string> actionIds))
            {
                if (this.Log.IsDebugEnabled)
                {
                    string reason = string.Format(CultureInfo.InvariantCulture, Messages.CreateActionsNoActions, targetId);
                    this.Log.Debug(reason);
                }

                return EmptyActions;
            }

            var visibleActions = new List<Action>();

            foreach (string id in actionIds)
            {
                if (!ActionInstances.TryGetValue(id, out Action action))
                {
                    if (!m_ConfigurationByIdMap.TryGetValue(id, out ActionConfiguration configuration))
                    {
                        if (this.Log.IsDebugEnabled)
                        {
                            this.Log.DebugFormat(CultureInfo.InvariantCulture, Messages.TryCopyOverwriteActionConfigurationKeyNotFound, id);
                        }

                        continue;
                    }

                    if (!TryCreateAndRememberAction(configuration, out action))
                    {
                        continue;
                    }
                }

                // The result follows the order of the target's id list, not OrderIndex.
                visibleActions.Add(action);
            }

            return visibleActions.ToArray();
        }

        /// <summary>
        /// Collects ids for every type name of the type (cached after the first call), keeps the
        /// actions visible for the instance, and then removes separators that would show up at an
        /// edge or next to each other.
        /// </summary>
        public IAction[] CreateActions(Type type, object instance, params IParameter[] parameters)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            if (instance == null)
            {
                throw new ArgumentNullException(nameof(instance));
            }

            // Trying to find actions for instance and cache them.
            if (!m_ObjectActionsByType.TryGetValue(type, out List<string> actionIdList))
            {
                actionIdList = new List<string>();

                // Id lists are concatenated in the order in which Utils.GetAllTypeNames returns
                // the names. An id mapped under two of those names is therefore listed twice.
                foreach (string targetId in Utils.GetAllTypeNames(type, null))
                {
                    if (m_ActionsByTargetMap.TryGetValue(targetId, out List<string> targetActionIds))
                    {
                        actionIdList.AddRange(targetActionIds);
                    }
                }

                m_ObjectActionsByType.Add(type, actionIdList);
            }

            // Create actions with instance, if visible.
            List<IAction> visibleActions = GetVisibleActionsForInstance(instance, actionIdList, parameters);

            // Remove separator if necessary.
            return FilterDuplicatedSeparators(visibleActions);
        }

        /// <summary>
        /// Marks a separator for removal when, in OrderIndex order, it is first, last, or directly
        /// followed by another separator. Example: the sorted list Sep, A, Sep, Sep, B, Sep marks
        /// positions 0, 2 and 5, leaving A, Sep, B. Except runs over the unsorted input, so the
        /// result keeps the caller's order and yields each distinct element once.
        /// </summary>
        private IAction[] FilterDuplicatedSeparators(IEnumerable<IAction> visibleActions)
        {
            List<IAction> duplicatedSeparators = new List<IAction>();
            IAction[] actionsSorted = visibleActions.OrderBy(x => x.OrderIndex).ToArray();
            int i = 0;
            int count = actionsSorted.Count();
            while (i < count)
            {
                IAction action = actionsSorted[i];
                if (action.Style == ActionStyle.Separator)
                {
                    bool firstActionIsSeparator = i == 0;
                    // With a single visible separator, i is both 0 and count - 1, so it is
                    // removed.
                    if (i == count - 1 || firstActionIsSeparator)
                    {
                        duplicatedSeparators.Add(action);
                    }
                    else if (actionsSorted[i + 1].Style == ActionStyle.Separator)
                    {
                        // Of a run of adjacent separators, only the last one survives, unless it
                        // is also the final element.
                        duplicatedSeparators.Add(action);
                    }
                }
                i++;
            }
            // Remove the duplicated Separators before returning an array
            return visibleActions.Except(duplicatedSeparators).ToArray();
        }
            
        /// <summary>
        /// Same resolution as the public string overload, with ids listed in the filter left out
        /// first. Callers in this file pass EmptyFilter.
        /// </summary>
        private IAction[] CreateActions(string contextId, string[] filter)
        {
            if (!m_ActionsByTargetMap.TryGetValue(contextId, out List<string> actionIds))
            {
                if (this.Log.IsDebugEnabled)
                {
                    string reason = string.Format(CultureInfo.InvariantCulture, Messages.CreateActionsNoActions, contextId);
                    this.Log.Debug(reason);
                }

                return EmptyActions;
            }

            if (filter.Length > 0)
            {
                actionIds.RemoveAll(item => Array.IndexOf(filter, item) >= 0);
            }

            var visibleActions = new List<Action>();

            foreach (string id in actionIds)
            {
                if (!ActionInstances.TryGetValue(id, out Action action))
                {
                    if (!m_ConfigurationByIdMap.TryGetValue(id, out ActionConfiguration configuration))
                    {
                        if (this.Log.IsDebugEnabled)
                        {
                            this.Log.DebugFormat(CultureInfo.InvariantCulture, Messages.TryCopyOverwriteActionConfigurationKeyNotFound, id);
                        }

                        continue;
                    }

                    if (!TryCreateAndRememberAction(configuration, out action))
                    {
                        continue;
                    }
                }

                visibleActions.Add(action);
            }

            return visibleActions.ToArray();
        }

        /// <summary>
        /// Function to Overwrite in none default actions, the value must be in the config.
        /// </summary>
        /// <param name="configuration"></param>
        private bool TryCopyOverwriteActionConfiguration(ActionConfiguration configuration)
        {
            if (!m_ConfigurationByIdMap.TryGetValue(configuration.RefId, out ActionConfiguration refConfig))
            {
                if (this.Log.IsDebugEnabled)
                {
                    this.Log.DebugFormat(CultureInfo.InvariantCulture, Messages.TryCopyOverwriteActionConfigurationKeyNotFound, configuration.RefId);
                }

                return false;
            }

            if (string.IsNullOrEmpty(configuration.CommandId))
            {
                configuration.CommandId = refConfig.CommandId;
            }

            if (configuration.Parameters == ActionConfiguration.EmptyParameters)
            {
                configuration.Parameters = refConfig.Parameters;
            }

            if (string.IsNullOrEmpty(configuration.Group))
            {
                configuration.Group = refConfig.Group;
            }

            if (string.IsNullOrEmpty(configuration.IconId))
            {
                configuration.IconId = refConfig.IconId;
            }

            if (!configuration.InitialState.HasValue)
            {
                configuration.InitialState = refConfig.InitialState;
            }

            if (string.IsNullOrEmpty(configuration.Label))
            {
                configuration.Label = refConfig.Label;
            }

            if (configuration.OrderIndex == int.MaxValue)
            {
                configuration.OrderIndex = refConfig.OrderIndex;
            }

            if (string.IsNullOrEmpty(configuration.Parent))
            {
                configuration.Parent = refConfig.Parent;
            }

            if (!configuration.Style.HasValue)
            {
                configuration.Style = refConfig.Style;
            }

            if (string.IsNullOrEmpty(configuration.Tooltip))
            {
                configuration.Tooltip = refConfig.Tooltip;
            }

            if (string.IsNullOrEmpty(configuration.EnablementExpression))
            {
                configuration.EnablementExpression = refConfig.EnablementExpression;
            }

            if (string.IsNullOrEmpty(configuration.VisibilityExpression))
            {
                configuration.VisibilityExpression = refConfig.VisibilityExpression;
            }

            return true;
        }

        /// <summary>
        /// Creates the visible Action for a given parameter set.
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="actionIds"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        private List<IAction> GetVisibleActionsForInstance(object instance, IEnumerable<string> actionIds, params IParameter[] parameters)
        {
            // A fresh "TriggerObject" context is activated with the instance so that visibility
            // can be evaluated against it. The request parameters travel in the execution
            // arguments.
            IContext context = new Context("TriggerObject", m_ContextService);
            context.Activate(instance);
            IActionExecutionArguments args = new ActionExecutionArguments(this, context, new IContext[0], parameters);

            var visibleActions = new List<IAction>();
            foreach (var id in actionIds)
            {
                // Ids that resolve to no action are skipped silently, and so are actions whose
                // VisibleFor returns false.
                if (TryGetAction(id, out IAction action) && action.VisibleFor(args))
                {
                    visibleActions.Add(action);
                }
            }
            return visibleActions;
        }

        /// <summary>
        /// An existing instance wins. Otherwise an action is created only from a plain
        /// configuration, so an id with no configuration, or one whose creation fails, gives false
        /// and a null action.
        /// </summary>
        private bool TryGetAction(string actionId, out IAction action)
        {
            if (TryGetActionInstance(actionId, out action))
            {
                return true;
            }

            if (m_ConfigurationByIdMap.TryGetValue(actionId, out ActionConfiguration configuration))
            {
                if (TryCreateAndRememberAction(configuration, out Action result))
                {
                    action = result;
                    return true;
                }

                action = null;
                return false;
            }

            action = null;
            return false;
        }

        #endregion Actions (public)

        #region Actions (internal)

        /// <summary>
        /// Public wrapper that exposes the concrete Action as IAction. It uses the same lookup
        /// order: existing instance first, then a plain configuration.
        /// </summary>
        public bool TryCreateAction(string id, out IAction action)
        {
            if (TryCreateAction(id, out Action result))
            {
                action = result;
                return true;
            }

            action = null;
            return false;
        }

        private bool TryCreateAction(string id, out Action action)
        {
            if (ActionInstances.TryGetValue(id, out action))
            {
                return true;
            }

            if (m_ConfigurationByIdMap.TryGetValue(id, out ActionConfiguration configuration))
            {
                return TryCreateAndRememberAction(configuration, out action);
            }

            action = null;
            return false;
        }




        /// <summary>
        /// Returns the root actions for a given context id.
        /// </summary>
        /// <param name="contextId"></param>
        /// <returns></returns>

        public IAction[] CreateRootActions(string contextId)
        {
            return CreateRootActions(contextId, EmptyFilter);
        }

        /// <summary>
        /// Returns the root actions for any object.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public IAction[] CreateRootActions(object obj, params IParameter[] parameters)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            // A string is taken as a target id, so it gets no visibility filtering and its
            // parameters are not used.
            if (obj is string)
            {
                return CreateRootActions(obj.ToString());
            }

            return CreateRootActions(obj.GetInstanceType(), obj, parameters);
        }

        /// <summary>
        /// Returns the root actions for any part of the class hierarchy of the given type
        /// and given object.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="obj"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public IAction[] CreateRootActions(Type type, object obj, params IParameter[] parameters)
        {
            // Root actions are those with a null or empty ParentId, picked from the visible,
            // separator-trimmed list for the type.
            List<IAction> actions = new List<IAction>(CreateActions(type, obj, parameters));

            List<IAction> rootActions = new List<IAction>();

            foreach (IAction action in actions)
            {
                if (string.IsNullOrEmpty(action.ParentId))
                {
                    rootActions.Add(action);
                }
            }

            return rootActions.ToArray();
        }

        public IAction[] CreateChildActions(string contextId, string parentId)
        {
            return CreateChildActions(contextId, parentId, EmptyFilter);
        }

        /// <summary>
        /// A string context is routed to the target-id path. Any other context uses
        /// greatestCommonType to pick the actions, and the context to decide their visibility.
        /// </summary>
        public IAction[] CreateChildActions(Type greatestCommonType, object context, string parentId, params IParameter[] parameters)
        {
            if (context is string)
            {
                return CreateChildActions(context.ToString(), parentId);
            }

            IAction[] actions = CreateActions(greatestCommonType, context, parameters);

            List<IAction> childActions = new List<IAction>();

            foreach (IAction action in actions)
            {
                // Uses ordinal string equality, so a null parentId matches only actions whose
                // ParentId is null, not "".
                if (action.ParentId == parentId)
                {
                    childActions.Add(action);
                }
            }

            return childActions.ToArray();
        }

        /// <summary>
        /// Returns ids of plain configurations only; reference configurations have no entry of
        /// their own.
        /// </summary>
        public string[] GetConfiguredActionIds()
        {
            var actionIds = new string[m_ConfigurationByIdMap.Count];
            m_ConfigurationByIdMap.Keys.CopyTo(actionIds, 0);
            return actionIds;
        }

        /// <summary>
        /// Returns the child actions of the given parent for any part of the class hierarchy of the given 
        /// object.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="parentId"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public IAction[] CreateChildActions(object context, string parentId, params IParameter[] parameters)
        {
            return CreateChildActions(context.GetInstanceType(), context, parentId, parameters);
        }

        /// <summary>
        /// Same root selection as the typed overload, but over the unchecked target-id list.
        /// </summary>
        private IAction[] CreateRootActions(string contextId, string[] filter)
        {
            IAction[] actions = CreateActions(contextId, filter);

            List<IAction> rootActions = new List<IAction>();

            foreach (IAction action in actions)
            {
                if (string.IsNullOrEmpty(action.ParentId))
                {
                    rootActions.Add(action);
                }
            }

            return rootActions.ToArray();
        }

        /// <summary>
        /// Child selection over the target-id list, matching ParentId exactly as in the typed
        /// overload.
        /// </summary>
        private IAction[] CreateChildActions(string contextId, string parentId, string[] filter)
        {
            IAction[] actions = this.CreateActions(contextId, filter);

            List<IAction> childActions = new List<IAction>();

            foreach (IAction action in actions)
            {
                if (action.ParentId == parentId)
                {
                    childActions.Add(action);
                }
            }

            return childActions.ToArray();
        }


        /// <summary>
        /// Looks only at existing instances and never creates one.
        /// </summary>
        public bool TryGetActionInstance(string id, out IAction action)
        {
            if (ActionInstances.ContainsKey(id))
            {
                action = ActionInstances[id];
                return true;
            }
            action = null;
            return false;
        }

        /// <summary>
        /// True only for ids of plain configurations, whether or not an instance exists yet.
        /// </summary>
        public bool ContainsAction(string id)
        {
            return m_ConfigurationByIdMap.ContainsKey(id);
        }

        #endregion Actions (internal)

        #endregion

        #region Protected Methods

        /// <summary>
        /// Sets with an id are loaded first, then those without one. A duplicate id or a failed
        /// validation in any set throws and stops the start.
        /// </summary>
        protected override void StartCore()
        {
            base.StartCore();

            var supplier = new ConfigurationSupplier<ActionSet>(m_ExtensionRegistry) { AllowElementsWithoutId = true };

            IDictionary<string, ActionSet> actionSets = supplier.Fetch("ixvivex.ui.actions");

            foreach (ActionSet actionSet in actionSets.Values)
            {
                AddActionSet(actionSet);
            }

            foreach (ActionSet actionSet in supplier.ElementsWithoutId)
            {
                AddActionSet(actionSet);
            }

            // Now add the actions to the given ActionGroupConfigurations
            foreach (ActionConfiguration actionConfiguration in m_ConfigurationByIdMap.Values)
            {
                // Runs after all sets are loaded, so every group declared anywhere can be found. A
                // group id that is unknown, or that already contains the configuration, only logs
                // a warning.
                foreach (string groupId in actionConfiguration.Groups)
                {
                    if (m_FunctionalActionGroupManager.FunctionalActionGroupConfigurationByIdMap.ContainsKey(groupId))
                    {
                        if (!m_FunctionalActionGroupManager.FunctionalActionGroupConfigurationByIdMap[groupId].Configurations.Contains(actionConfiguration))
                        {
                            m_FunctionalActionGroupManager.FunctionalActionGroupConfigurationByIdMap[groupId].Configurations.Add(actionConfiguration);
                        }
                        else
                        {
                            this.Log.Warn($"Action with id {actionConfiguration.Id} already present in FunctionalActionGroup with id {groupId}");
                        }
                    }
                    else
                    {
                        this.Log.Warn($"Could not find a FunctionalActionGroup with id {groupId} for action {actionConfiguration.Id}");
                    }
                }
            }
        }

        /// <summary>
        /// Clears after the base stop, so every lookup made after stopping finds nothing until the
        /// next start.
        /// </summary>
        protected override void StopCore()
        {
            base.StopCore();

            Clear();
        }
        #endregion

        #region Methods (public)

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} ({1})", OriginalName, GetType());
        }

        #endregion


        /// <summary>
        /// Lists the current target ids as a live view of the map's keys.
        /// </summary>
        [ExperimentalAttribute]
        [HierarchyDecoratorCategoryAttribute("ActionSet Targets", "actionSet.targets")]
        IEnumerable<string> Targets
        {
            get
            {
                return m_ActionsByTargetMap.Keys;
            }
        }

        #region Functional Coherency

        /// <summary>
        /// The functional-group methods pass their calls straight to the manager built in the
        /// constructor.
        /// </summary>
        public bool TryGetFunctionalActionGroup(IAction action, object target, out IFunctionalActionGroup group)
        {
            return m_FunctionalActionGroupManager.TryGetFunctionalActionGroup(action, target, out group);
        }

        public IFunctionalActionGroup[] GetFunctionalActionGroupsForTarget(object target)
        {
            return m_FunctionalActionGroupManager.GetFunctionalActionGroupsForTarget(target);
        }

        public void InitializeFunctionalActionGroupsForTarget(object target)
        {
            m_FunctionalActionGroupManager.InitializeFunctionalActionGroupsForTarget(target);
        }
        #endregion
    }
}
