/*
 * Keeps functional action group configurations indexed by id and by target, and builds group
 * instances from them on first use. Configurations are registered through
 * AddFunctionalActionGroupConfiguration. Lookups take a target that is either a string id or an
 * object. For an object, each of its type names is looked up as a target id, and the merged result
 * is cached per type. Each group is created once, with a behavior built from the extension its
 * BehaviorId names, and is then reused from the instance map until Clear empties every map.
 */
using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.Actions;
using Ixvivex.UI.Internal.Resources;

namespace Ixvivex.UI.Internal.Actions
{
    /// <summary>
    /// Creates groups of functional actions that work together in a somehow intelligent way based on globally registered group definitions.
    /// </summary>
    internal class FunctionalActionGroupManager
    {
        private readonly IExtensionRegistry m_ExtensionRegistry;
        private ExtensionAccessor m_FunctionalActionGroupBehaviorExtensions;
        private ILogProvider m_LogProvider;
        private ILog m_Log;

        private readonly Dictionary<string, FunctionalActionGroupConfiguration> 
            m_FunctionalActionGroupConfigurationByIdMap = new Dictionary<string, FunctionalActionGroupConfiguration>();
        /// <summary>
        /// Maps a target id to the ids of the groups registered for it, in registration order.
        /// </summary>
        private readonly Dictionary<string, List<string>> m_FunctionalActionGroupsByTargetMap = new Dictionary<string, List<string>>();
        /// <summary>
        /// Per-type cache of the group ids gathered from all of a type's names, filled on the first
        /// lookup for that type.
        /// </summary>
        private readonly Dictionary<Type, List<string>> m_ObjectFunctionalActionGroupsByType = new Dictionary<Type, List<string>>();
        /// <summary>
        /// Cache handed to Utils.GetAllTypeNames.
        /// </summary>
        private readonly Dictionary<Type, string[]> m_TypeNameCache = new Dictionary<Type, string[]>();
        /// <summary>
        /// Group instances by id, created lazily; one instance per id is shared across all targets.
        /// </summary>
        private readonly IDictionary<string, IFunctionalActionGroup> m_FunctionalActionGroupInstances = new Dictionary<string, IFunctionalActionGroup>();

        #region ctor

        public FunctionalActionGroupManager(IExtensionRegistry extensionRegistry)
        {
            if (extensionRegistry == null)
            {
                throw new ArgumentNullException("extensionRegistry");
            }

            m_ExtensionRegistry = extensionRegistry;
        }

        #endregion

        /// <summary>
        /// Injected when available. If Log has already fallen back to a NullLog, the provider's
        /// logger replaces it.
        /// </summary>
        [OptionalDependency]
        private ILogProvider LogProvider
        {
            get { return m_LogProvider; }
            set
            {
                m_LogProvider = value;
                if (m_Log is NullLog)
                {
                    m_Log = m_LogProvider.GetLogger(GetType());
                }
            }
        }

        private ILog Log
        {
            // Created on first use: a logger from the provider if there is one, otherwise a
            // NullLog.
            get { return m_Log ?? (m_Log = m_LogProvider != null ? m_LogProvider.GetLogger(GetType()) : new NullLog()); }
        }

        private Dictionary<Type, string[]> TypeNameCache
        {
            get { return m_TypeNameCache; }
        }

        private ExtensionAccessor FunctionalActionGroupBehaviorExtensions
        {
            // Built on first use against the behaviors extension point.
            get { return m_FunctionalActionGroupBehaviorExtensions ?? (m_FunctionalActionGroupBehaviorExtensions = new ExtensionAccessor("ixvivex.ui.actions.functionalActionGroups.behaviors", m_ExtensionRegistry)); }
        }

        internal IDictionary<string, IFunctionalActionGroup> FunctionalActionGroupInstances
        {
            get { return m_FunctionalActionGroupInstances; }
        }

        internal IDictionary<string, FunctionalActionGroupConfiguration> FunctionalActionGroupConfigurationByIdMap
        {
            get { return m_FunctionalActionGroupConfigurationByIdMap; }
        }

        /// <summary>
        /// Empties the configurations, the instances and both caches, so lookups after re-adding
        /// start afresh.
        /// </summary>
        internal void Clear()
        {
            m_FunctionalActionGroupsByTargetMap.Clear();
            m_FunctionalActionGroupConfigurationByIdMap.Clear();
            m_ObjectFunctionalActionGroupsByType.Clear();
            m_FunctionalActionGroupInstances.Clear();
            m_TypeNameCache.Clear();
        }

        internal void AddFunctionalActionGroupConfiguration(FunctionalActionGroupConfiguration configuration)
        {
            // Mapping by target runs first, and a repeated id under the same target is logged and
            // ignored there. The Add by id that follows throws ArgumentException for any id
            // already registered.
            MapFunctionalActionGroupConfigurationToTarget(configuration);
            m_FunctionalActionGroupConfigurationByIdMap.Add(configuration.Id, configuration);
        }

        internal void InitializeFunctionalActionGroupsForTarget(object target)
        {
            IEnumerable<string> groupIds = GetFunctionalActionGroupIdsForTarget(target);
            foreach (var id in groupIds)
            {
                // Missing instances are created from the configuration with the same id; the
                // indexer throws KeyNotFoundException if no such configuration was added.
                if (!m_FunctionalActionGroupInstances.ContainsKey(id))
                {
                    CreateAndRememberFunctionalActionGroup(m_FunctionalActionGroupConfigurationByIdMap[id]);
                }

                // Every group of the target, new or existing, has its behavior applied with a
                // fresh arguments object on which no executing action is set here.
                m_FunctionalActionGroupInstances[id].Behavior.Apply(new FunctionalActionGroupBehaviorArguments());
            }
        }

        /// <summary>
        /// Walks the target's groups in order, creating any not yet built, and returns the first
        /// one whose ids include the action's id; groups after the match are not created. For
        /// example, if groups A and B both list the action, A is returned.
        /// </summary>
        internal bool TryGetFunctionalActionGroup(IAction action, object target, out IFunctionalActionGroup group)
        {
            group = null;
            IEnumerable<string> groupIds = GetFunctionalActionGroupIdsForTarget(target);
            foreach (var groupId in groupIds)
            {
                var currentGroup = m_FunctionalActionGroupInstances.ContainsKey(groupId) 
                    ? m_FunctionalActionGroupInstances[groupId] 
                    : CreateAndRememberFunctionalActionGroup(m_FunctionalActionGroupConfigurationByIdMap[groupId]);
                if (currentGroup.ActionIds.Contains(action.Id))
                {
                    group = currentGroup;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns every group for the target, creating missing ones; an unknown target gives an
        /// empty array.
        /// </summary>
        internal IFunctionalActionGroup[] GetFunctionalActionGroupsForTarget(object target)
        {
            var groupIds = GetFunctionalActionGroupIdsForTarget(target);
            var groups = new List<IFunctionalActionGroup>();
            foreach (var groupId in groupIds)
            {
                if (!m_FunctionalActionGroupInstances.ContainsKey(groupId))
                {
                    CreateAndRememberFunctionalActionGroup(m_FunctionalActionGroupConfigurationByIdMap[groupId]);
                }
                groups.Add(m_FunctionalActionGroupInstances[groupId]);
            }
            return groups.ToArray();
        }

        private void MapFunctionalActionGroupConfigurationToTarget(FunctionalActionGroupConfiguration configuration)
        {
            string targetId = configuration.TargetId;
            List<string> groupConfigurations;
            if (m_FunctionalActionGroupsByTargetMap.TryGetValue(targetId, out groupConfigurations))
            {
                // Within one target each group id is kept once; a repeat only logs a warning.
                if (groupConfigurations.Contains(configuration.Id))
                {
                    Log.WarnFormat("An functional action group with Id '{0}' already exists for target '{1}'.",
                        configuration.Id, targetId);
                    return;
                }

                groupConfigurations.Add(configuration.Id);
            }
            else
            {
                groupConfigurations = new List<string> { configuration.Id };
                m_FunctionalActionGroupsByTargetMap.Add(targetId, groupConfigurations);
            }
        }

        private IEnumerable<string> GetFunctionalActionGroupIdsForTarget(object target)
        {
            List<string> groups;
            // String targets are looked up directly, and an unknown id yields a new empty list
            // that is not cached.
            if (target is string)
            {
                if (!m_FunctionalActionGroupsByTargetMap.TryGetValue(target as string, out groups))
                {
                    groups = new List<string>();
                }
            }
            else
            {
                var type = target.GetInstanceType();
                // For other targets, each of the type's names that is a registered target
                // contributes its group ids, and the merged list is cached for that type.
                if (!m_ObjectFunctionalActionGroupsByType.TryGetValue(type, out groups))
                {
                    groups = new List<string>();
                    var names = Utils.GetAllTypeNames(type, TypeNameCache);
                    foreach (var name in names)
                    {
                        List<string> applicableActions;
                        if (m_FunctionalActionGroupsByTargetMap.TryGetValue(name, out applicableActions))
                        {
                            groups.AddRange(applicableActions);
                        }
                    }
                    m_ObjectFunctionalActionGroupsByType.Add(type, groups);
                }
            }

            return groups;
        }

        private IFunctionalActionGroupBehavior GetFunctionalActionGroupBehaviorById(string id)
        {
            // The behavior id must name an existing extension that has an implementation; either
            // gap raises PlatformConfigurationException naming the id.
            if (!FunctionalActionGroupBehaviorExtensions.HasExtension(id))
            {
                throw new PlatformConfigurationException(string.Format(Messages.GetFunctionalActionGroupBehaviorIdMissing, id));
            }
            IExtension extension = FunctionalActionGroupBehaviorExtensions.GetExtension(id);
            
            if (!extension.HasImplementation)
            {
                throw new PlatformConfigurationException(string.Format(
                    Messages.GetFunctionalActionGroupBehaviorImplementationMissing, id));
            }

            // A behavior is built through BuildTransient for each group created.
            return extension.BuildTransient<IFunctionalActionGroupBehavior>();
        }

        private FunctionalActionGroup CreateAndRememberFunctionalActionGroup(FunctionalActionGroupConfiguration configuration)
        {
            var internalActionIds = new List<string>();
            foreach (var actionConfiguration in configuration.Configurations)
            {
                // A reference contributes the id it refers to; any other action contributes its
                // own id.
                internalActionIds.Add(actionConfiguration.IsReference ? actionConfiguration.RefId : actionConfiguration.Id);
            }
            // The group's constructor rejects fewer than two action ids, an empty id or target, or
            // a null behavior, and it configures the behavior with the new group.
            var group = new FunctionalActionGroup(
                configuration.Id,
                configuration.TargetId,
                internalActionIds.ToArray(),
                GetFunctionalActionGroupBehaviorById(configuration.BehaviorId))
            {
                Name = configuration.Name, 
                Description = configuration.Description, 
                SyncTargetId = configuration.SyncTargetId
            };
            // Add throws if the id is already present, so callers check the instance map first.
            FunctionalActionGroupInstances.Add(group.Id, group);
            return group;
        }
    }
}
