/*
 * Argument types for workbench window life-cycle events, each carrying the workbench through
 * WorkbenchEventArgs and the affected window through WorkbenchWindowEventArgs. The opening, opened
 * and close-canceled types add no data, so the event is identified by the type alone. The closed
 * and closing types add a Forced flag. Only the closing type is mutable, through Cancel, which
 * lets handlers object to the close.
 */
using Ixvivex.UI.Workbench;

namespace Ixvivex.UI.Workbench
{
    public class WorkbenchWindowEventArgs : WorkbenchEventArgs
    {
        private readonly IWorkbenchWindow m_Window;

        /// <summary>
        /// Gets the window.
        /// </summary>
        public IWorkbenchWindow Window
        {
            get { return m_Window; }
        }

        /// <summary>
        /// The constructor is protected, so the base type can only be created through a subclass.
        /// The window is stored exactly as given, without a null check.
        /// </summary>
        protected WorkbenchWindowEventArgs(IWorkbench workbench, IWorkbenchWindow window) : base(workbench)
        {
            m_Window = window;
        }
    }

    public class WorkbenchWindowCloseCanceledEventArgs : WorkbenchWindowEventArgs
    {
        public WorkbenchWindowCloseCanceledEventArgs(IWorkbench workbench, IWorkbenchWindow window) : base (workbench, window)
        { }   
    }

    public class WorkbenchWindowOpenedEventArgs : WorkbenchWindowEventArgs
    {
        public WorkbenchWindowOpenedEventArgs(IWorkbench workbench, IWorkbenchWindow window) : base(workbench, window) { }
    }

    public class WorkbenchWindowOpeningEventArgs : WorkbenchWindowEventArgs
    {
        public WorkbenchWindowOpeningEventArgs(IWorkbench workbench, IWorkbenchWindow window)
            : base(workbench, window) { }
    }

    public class WorkbenchWindowClosedEventArgs : WorkbenchWindowEventArgs
    {
        /// <summary>
        /// Forced is fixed at construction, unlike Cancel on the closing arguments.
        /// </summary>
        private readonly bool m_Forced;

        public WorkbenchWindowClosedEventArgs(IWorkbench workbench, IWorkbenchWindow window, bool forced)
            : base(workbench, window)
        {
            m_Forced = forced;
        }

        /// <summary>
        /// Indicates whether the window was forced close
        /// </summary>
        public bool Forced
        {
            get { return m_Forced; }
        }
    }

    public class WorkbenchWindowClosingEventArgs : WorkbenchWindowEventArgs
    {
        private readonly bool m_Forced;

        /// <summary>
        /// This overload chains to the four-argument constructor with cancel set to false, so the
        /// close is not vetoed unless a handler sets Cancel.
        /// </summary>
        public WorkbenchWindowClosingEventArgs(IWorkbench workbench, IWorkbenchWindow window, bool forced)
            : this(workbench, window, forced, false)
        {
        }

        public WorkbenchWindowClosingEventArgs(IWorkbench workbench, IWorkbenchWindow window, bool forced, bool cancel)
            : base(workbench, window)
        {
            m_Forced = forced;
            // Cancel starts at the value passed in and can later be changed by any handler through
            // its public setter.
            Cancel = cancel;
        }

        /// <summary>
        /// Set to <code>true</code> to cancel the closing of the window.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Indicates whether the window is forced close
        /// </summary>
        public bool Forced
        {
            get { return m_Forced; }
        }
    }
}
