/*
 * Argument types for workbench part notifications, each holding only the values given to its
 * constructor. PartCreatedEventArgs accompanies the part registry's PartCreated event.
 * WorkbenchPartEventArgs is used by the selected-part events and may carry null. The state-change
 * arguments pair a part id with its old and new state.
 */
using System;
using Ixvivex.Core.Utilities;
using Ixvivex.Core.Runtime;

namespace Ixvivex.UI.Workbench
{
    public class PartCreatedEventArgs : EventArgs
    {
        private readonly IWorkbenchPart m_WorkbenchPart;

        public PartCreatedEventArgs(IWorkbenchPart workbenchPart)
        {
            m_WorkbenchPart = workbenchPart;            
        }

        public IWorkbenchPart WorkbenchPart
        {
            get { return m_WorkbenchPart; }
        }
    }

    public class WorkbenchPartEventArgs : EventArgs
    {
        private readonly IWorkbenchPart m_Part;

        /// <summary>
        /// The part may be null, for example when a selection event reports that no part is
        /// selected.
        /// </summary>
        public WorkbenchPartEventArgs([CanBeNull] IWorkbenchPart part)
        {
            m_Part = part;
        }

        [CanBeNull]
        public IWorkbenchPart Part
        {
            get { return m_Part; }
        }
    }

    public class WorkbenchPartStateChangedEventArgs : EventArgs
    {
        private readonly string m_PartId;
        private readonly WorkbenchPartState m_NewState;

        public WorkbenchPartStateChangedEventArgs(string partId, WorkbenchPartState oldState, WorkbenchPartState newState)
        {
            // OldState uses a private setter, so like the other members it is fixed once
            // construction finishes.
            OldState = oldState;

            m_PartId = partId;
            m_NewState = newState;
        }

        public string PartId
        {
            get { return m_PartId; }
        }

        public WorkbenchPartState OldState { get; private set; }

        public WorkbenchPartState NewState
        {
            get { return m_NewState; }
        }
    }
}
