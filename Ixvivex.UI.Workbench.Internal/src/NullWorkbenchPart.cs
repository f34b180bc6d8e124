/*
 * An inert IWorkbenchPart that reports a fixed id and type id, a closed state and no visibility.
 * It ignores Close, Dispose and state subscriptions, and throws InvalidOperationException when
 * code tries to rename it or change its visibility.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.WinForms.Utilities;

namespace Ixvivex.UI.Workbench.Internal
{
    internal sealed class NullWorkbenchPart :
        IWorkbenchPart
	, IDisposable
    {
        private const string NullPartName = "Empty Workbench Part";

        public override string ToString() { return Id; }
        public void Dispose() { }
        public string Id { get { return "Ixvivex.UI.Workbench.Internal.NullWorkbenchPart"; } }
		public string TypeId { get { return "Ixvivex.UI.Workbench.Internal.NullWorkbenchPart"; } }
        public string Name { get { return NullPartName; } set { throw new InvalidOperationException("Cannot assign a name to the null workbench part."); } }
        public WorkbenchPartState State { get { return WorkbenchPartState.Closed; } }
        /// <summary>
        /// Handlers are discarded, so subscribers are never called and nothing is kept.
        /// </summary>
        public event EventHandler<WorkbenchPartStateChangedEventArgs> StateChanged
        {
            add { }
            remove { }
        }

        public IWorkbenchPartLayout Layout { get { return m_Layout; } }
        /// <summary>
        /// Each instance gets its own layout over an empty queue and its own plain Control.
        /// </summary>
        private readonly IWorkbenchPartLayout m_Layout = new WorkbenchPartLayout(new Queue<string>());

        public bool Visible
        {
            get { return false; }
            set { throw new InvalidOperationException("Cannot assign visibility to the null workbench part."); }
        }
        public void Close() { }

        public Control Widget { get { return m_Control; } }
        private readonly Control m_Control = new Control();

        /// <summary>
        /// Nothing in this class raises WidgetCreated.
        /// </summary>
        public event EventHandler<WidgetCreatedEventArgs> WidgetCreated;
    }
}
