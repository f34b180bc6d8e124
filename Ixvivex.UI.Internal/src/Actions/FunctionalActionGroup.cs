using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.Actions;

namespace Ixvivex.UI.Internal.Actions
{
    /// <summary>
    /// Group of actions that are configured to work together.
    /// </summary>
    [Experimental]
    internal class FunctionalActionGroup : IFunctionalActionGroup
    {
        /// <summary>
        /// Callers only get the read-only wrapper, so the id list cannot be changed after
        /// construction.
        /// </summary>
        private readonly List<string> m_InternalActions;
        private readonly Ixvivex.Core.Utilities.IReadOnlyCollection<string> m_Actions;

        /// <summary>
        /// ctor.
        /// </summary>
        /// <param name="id">Id of the group.</param>
        /// <param name="targetId">Target (global reference that applies to the group).</param>
        /// <param name="actions">Ids of the actions assigned to the group.</param>
        /// <param name="behavior">Behavior of the actions.</param>
        public FunctionalActionGroup(string id, string targetId, string[] actions,
                                               IFunctionalActionGroupBehavior behavior)
        {
            if (string.IsNullOrEmpty(targetId))
            {
                throw new ArgumentNullException("targetId");
            }

            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentNullException("id");
            }

            if (actions == null)
            {
                throw new ArgumentNullException("actions");
            }

            // A group needs at least two actions; one or zero throws here, even though the manager
            // builds this array from configuration without checking its size.
            if (actions.Length < 2)
            {
                throw new ArgumentException("Group must contain at least 2 actions.");
            }

            if (behavior == null)
            {
                throw new ArgumentNullException("behavior");
            }

            Id = id;
            TargetId = targetId;
            // The array is copied, so later changes to the caller's array do not affect the group.
            m_InternalActions = new List<string>(actions);
            m_Actions = new ReadOnlyCollection<string>(m_InternalActions);
            Behavior = behavior;
            // The behavior is handed the group last, once Id, TargetId and the action list are
            // set, so it can read them during Configure.
            Behavior.Configure(this);
        }

        /// <inheritdoc />
        public string Id { get; private set; }

        /// <inheritdoc />
        public string Name { get; set; }

        /// <inheritdoc />
        public string Description { get; set; }

        /// <inheritdoc />
        public Ixvivex.Core.Utilities.IReadOnlyCollection<string> ActionIds
        {
            get { return m_Actions; }
        }

        /// <inheritdoc />
        public IFunctionalActionGroupBehavior Behavior { get; private set; }

        /// <inheritdoc />
        public string SyncTargetId { get; set; }

        /// <inheritdoc />
        public string TargetId { get; set; }
    }
}
