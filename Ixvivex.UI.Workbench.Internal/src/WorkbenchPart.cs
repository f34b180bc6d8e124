using System;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.UndoRedo;

namespace Ixvivex.UI.Workbench.Internal
{
    /// <summary>
    ///     Base class for all workbench parts.
    /// </summary>
    internal abstract class WorkbenchPart : IWorkbenchPart, IRuntimePart, IIdentifiable<string>, IDisposable, IComponentIdAware
    {
        private readonly IUndoRedoManager m_UndoRedoManager;
        private string m_Id;

        protected WorkbenchPart(IUndoRedoManager undoRedoManager)
        {
            m_UndoRedoManager = undoRedoManager;
        }

        #region IComponentIdAware Members
        string IComponentIdAware.ComponentId
        {
            get
            {
                return Id;
            }

            set
            {
                // ComponentId is write-once. A second assignment throws even if the value is the
                // same. Because this check runs before validation, a repeated assignment reports
                // the write-once violation before any null or empty value is rejected.
                if (m_Id != null)
                {
                    throw new WriteOnceViolatedException("ComponentId");
                }

                if (String.IsNullOrEmpty(value))
                {
                    throw new StringArgumentException("ComponentId");
                }

                m_Id = value;
            }
        }
    	#endregion
        #region IIdentifiable<string> Members
        public string Id
        {
            get
            {
                return m_Id;
            }
        }
    	#endregion
        #region IRuntimePart Members
        /// <summary>
        ///     Transitions a <see cref="WorkbenchPart"/> into its final state 
        ///     and readies it for garbage collection.
        /// </summary>
        public void Dispose()
        {
            // Disposing is raised before Dispose(true) moves the state to Disposed. Listeners
            // therefore see Disposing, then any subclass cleanup, then Disposed.
            State = WorkbenchPartState.Disposing;
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        public event EventHandler<WorkbenchPartStateChangedEventArgs> StateChanged;

        private WorkbenchPartState m_State;
        private string m_TypeId = String.Empty;
        private string m_Name = String.Empty;

        /// <summary>
        /// Gets the common supertype of the <see cref="WorkbenchPart"/>.
        /// </summary>
        /// <example>
        /// For the workbench part with id WooohooView#0 the type id will most likely be WooohooView.
        /// In other words, the type id identifies the class that realizes the workbench part type.
        /// </example>
        public virtual string TypeId
        {
            get
            {
                return m_TypeId;
            }

            protected set
            {
                if (!String.IsNullOrEmpty(m_TypeId))
                {
                    throw new WriteOnceViolatedException("TypeId");
                }

                m_TypeId = value;
            }
        }
        
        public virtual string Name
        {
            get
            {
                return m_Name;
            }

            set
            {
                m_Name = value;
            }
        }

        /// <summary>
        ///     Gets the internal state of the <see cref="WorkbenchPart"/>.
        /// </summary>
        /// <value>One of the enumeration values defined in <see cref="WorkbenchPartState"/>.</value>
        public virtual WorkbenchPartState State
        {
            get 
            { 
                return m_State; 
            }

            protected set
            {
                // Assigning the current state again does nothing: no StateChanged and no listener
                // call.
                if (m_State == value)
                {
                    return;
                }

                var oldValue = m_State;

                m_State = value;

                // During undo/redo the new state is still stored, but neither StateChanged nor the
                // part listener fires, so observers miss those transitions. The manager must not
                // be null, because every real state change reads it.
                if (!m_UndoRedoManager.UndoRedoInProgress)
                {
                    // Copying to a local keeps the null check and the call on the same delegate,
                    // even if the last subscriber detaches in between.
                    var handler = StateChanged;
                    if (handler != null)
                    {
                        // Id is still null here if ComponentId has not been assigned yet.
                        handler(this, new WorkbenchPartStateChangedEventArgs(Id, oldValue, m_State));
                    }

                    NotifyPartListener();
                }
            }
        }

        private Control m_Widget;

        /// <summary>
        /// Get the widget associated with the view part.
        /// </summary>
        /// <value>The widget.  May be null.</value>
        public Control Widget
        {
            get
            {
                return m_Widget;
            }
            protected set
            {
                m_Widget = value;
            }
        }

        public event EventHandler<WidgetCreatedEventArgs> WidgetCreated;

        protected virtual void OnWidgetPartCreated(Control widget)
        {
            var handler = WidgetCreated;
            if (handler != null)
            {
                handler(this, new WidgetCreatedEventArgs(widget));
            }
        }

        private IWorkbenchPartLayout m_Layout;

        /// <summary>
        /// Gets the layout.
        /// </summary>
        /// <value>The layout.</value>
        public IWorkbenchPartLayout Layout
        {
            get
            {
                return m_Layout;
            }
            protected set
            {
                m_Layout = value;
            }
        }

        #region IContainible Members

        /// <summary>
        ///     Gets or sets the current visibility of the <see cref="WorkbenchPart"/>.
        /// </summary>
        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        public virtual bool Visible
        {
            get 
            {
                // Without a widget the getter reports invisible, while the setter throws.
                if (Widget == null)
                {
                    return false;
                }

                return Widget.Visible;
            }

            set
            {
                if (Widget == null)
                {
                    throw new InvalidOperationException
                    (
                        ""
                    );
                }

                Widget.Visible = value;
            }
        }
        
        #endregion

        /// <summary>
        /// Disposes the receiver.
        /// </summary>
        /// <param name="disposing"><c>true</c> if called from <see cref="IDisposable.Dispose()"/>; otherwise, <c>false</c>.</param>
        protected virtual void Dispose(bool disposing)
        {
            // With disposing false nothing runs, so the layout and the state stay as they are.
            if (disposing)
            {
                m_Layout = null;
                State = WorkbenchPartState.Disposed;
            }
        }

        /// <summary>
        /// Close the part.
        /// </summary>
        public void Close()
        {
            // If CloseCore throws, the state stays Closing and Closed is never reached.
            State = WorkbenchPartState.Closing;
            CloseCore();
            State = WorkbenchPartState.Closed;
        }

        /// <summary>
        /// Close the part.
        /// </summary>
        protected virtual void CloseCore()
        {
        }

        /// <summary>
        /// Notifies observers about changes of any of <see cref="WorkbenchPart"/>'s values .
        /// </summary>
        private void NotifyPartListener()
        {
            if (m_Listener != null)
            {
                m_Listener(this, new WorkbenchPartEventArgs(this));
            }
        }

        /// <summary>
        /// This is a single slot, not a multicast chain; only one listener can be attached at a
        /// time.
        /// </summary>
        private EventHandler<WorkbenchPartEventArgs> m_Listener;

        /// <summary>
        /// In order to provide more fluent updates of the status bar that reflects the selection
        /// state the part listener interface is added. Only a single listener is supported.
        /// </summary>
        /// <param name="listener">The listener.</param>
        internal void AddPartListener(EventHandler<WorkbenchPartEventArgs> listener)
        {
            // Assigning the listener before changing the state means the new listener is notified
            // straight away of the move to Assigned, unless undo/redo is in progress.
            if (m_Listener == null)
            {
                m_Listener = listener;
                State = WorkbenchPartState.Assigned;
            }
            else
            {
                throw new InvalidOperationException("Can't add listener twice.");
            }
        }

        internal bool ExistsPartListener
        {
            get { return m_Listener != null; }
        }

        internal bool ContainsPartListener(EventHandler<WorkbenchPartEventArgs> listener)
        {
            // Delegate equality compares target and method, so a new delegate for the same method
            // on the same object counts as the attached one.
            return ExistsPartListener && m_Listener == listener;
        }

        internal void RemovePartListener(EventHandler<WorkbenchPartEventArgs> listener)
        {
            // Removal must pass a delegate equal to the attached one; a mismatch throws instead of
            // being ignored. Removing the listener leaves State unchanged.
            if (m_Listener == null)
            {
                throw new InvalidOperationException("Can't remove a non-existent listener.");
            }

            if (m_Listener == listener)
            {
                m_Listener = null;
            }
            else
            {
                throw new InvalidOperationException("Invalid attempt to remove listener detected.");
            }
        }

        protected IUndoRedoManager UndoRedoManager
        {
            get
            {
                return m_UndoRedoManager;
            }
        }

        public override string ToString()
        {
            // Returns null until ComponentId has been assigned.
            return Id;
        }
    }
}
