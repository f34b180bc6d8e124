/*
 * Runs the workbench as the application's WinForms message loop and returns an exit code. Launch
 * activates the workbench context, opens the workbench and its startup window, raises Initialized
 * and then blocks in Application.Run until the workbench's Closed event calls ExitThread. Closing
 * and cancel events are reported as statuses. When the setting is enabled, unhandled UI-thread
 * exceptions are reported too and counted into the exit code.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.IoC;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.UI.Workbench;
using Ixvivex.UI.Workbench.Internal.Properties;
using Status = Ixvivex.Core.Runtime.Status;

namespace Ixvivex.UI.Workbench.Internal
{
	[Extension("ixvivex.ui.workbench.applicationLaunchable", "ixvivex.ui.workbench.internal", "ixvivex.core.runtime.applications", typeof(WorkbenchLauncher), Name = OriginalName)]
	[Context("ixvivex.ui.workbench.context", "ixvivex.ui.workbench.internal", typeof(Context), Name = "Workbench Context")]
	internal class WorkbenchLauncher : ApplicationContext, IApplicationLaunchable
	{
		private readonly IContainer m_Container;
		private readonly IPageService m_PageService;
		private readonly IStatusService m_StatusService;
		private readonly IContextService m_ContextService;
		private readonly ISelectionService m_SelectionService;
		private readonly IStatusMessageProvider m_StatusMessageProvider;
		private readonly IWorkbench m_Workbench;
		private readonly ILogProvider m_LogProvider;
		private int m_ExitCode;
		private ILog m_Log;
    
		public const string OriginalName = "Platform Workbench Launcher";
    
		public WorkbenchLauncher(IContainer container, IPageService pageService, IStatusService statusService, IContextService contextService, ISelectionService selectionService, IStatusMessageProvider statusMessageProvider, IWorkbench workbench, ILogProvider logProvider)
		{
			m_StatusMessageProvider = statusMessageProvider;
			m_Workbench = workbench;
			m_ContextService = contextService;
			m_SelectionService = selectionService;
			m_Container = container;
			m_PageService = pageService;
			m_StatusService = statusService;
			m_LogProvider = logProvider;
		}

		protected ILog Log
		{
			get
			{
				if (m_Log == null)
				{
					m_Log = m_LogProvider.GetLogger(GetType());
				}
				return m_Log;
			}
		}

		/// <summary>
		/// Returns 0 unless HandleApplicationThreadException is on and UI-thread exceptions
		/// occurred, adding one per exception. The handler is removed in finally, which does
		/// nothing when it was never added.
		/// </summary>
		public int Launch()
		{
			if (Settings.Default.HandleApplicationThreadException)
			{
				Application.ThreadException += OnApplicationThreadException;
			}
			if (Log.IsDebugEnabled)
			{
				Log.Debug("Starting Workbench...");
			}
			try
			{
				m_ContextService.Activate("ixvivex.ui.workbench.context", m_Workbench);
				CreateWorkbench();
				// Processes pending window messages before Initialized is raised.
				Application.DoEvents();
				Initialized?.Invoke(this, new InitializedEventArgs());
				// Blocks until ExitThread is called on this context.
				Application.Run(this);

				m_ContextService.Deactivate("ixvivex.ui.workbench.context");
			}
			finally
			{
				Application.ThreadException -= OnApplicationThreadException;
			}
			if (Log.IsDebugEnabled)
			{
				Log.Debug("Workbench stopped.");
			}
			return m_ExitCode;
		}

		private void OnApplicationThreadException(object sender, ThreadExceptionEventArgs e)
		{
			// Handling the exception here lets the message loop keep running; each one raises the
			// exit code by one.
			++m_ExitCode;
			var message = $"Unhandled Application Thread Exception of Type '{e.Exception.GetType()}' occurred.";
			m_StatusService.HandleStatus(Status.CreateOperationFailed(message, e.Exception));
		}
    
		/// <summary>
		/// The handlers are attached after Open but before the first window opens, so closing that
		/// window already reaches WorkbenchClosedHandler.
		/// </summary>
		private void CreateWorkbench()
		{
			m_StatusMessageProvider.RaiseRuntimeChanged(this, new RuntimeChangedEventArgs("Starting Workbench ...", EventType.Info));
			m_Workbench.Open();
			m_Workbench.Closing += WorkbenchClosingHandler;
			m_Workbench.Closed += WorkbenchClosedHandler;
			m_Workbench.CloseCanceled += WorkbenchCloseCanceledHandler;
			m_Workbench.OpenWindow(WorkbenchConfiguration.Instance.StartupPerspective);
		}

		private void WorkbenchCloseCanceledHandler(object sender, CloseCanceledEventArgs e)
		{
			var theStatus = Status.CreateOperationCanceled("Close canceled.");
			theStatus.Severity = StatusSeverity.Warning;
			m_StatusService.HandleStatus(theStatus);
		}

		private void WorkbenchClosingHandler(object sender, ClosingEventArgs e)
		{
			var theStatus = Status.CreateOperationSucceeded("Closing" + (e.Forced ? " (forced)" : string.Empty) + "...");
			theStatus.Severity = StatusSeverity.Warning;
			m_StatusService.HandleStatus(theStatus);
		}

		/// <summary>
		/// Ends the Application.Run call in Launch.
		/// </summary>
		private void WorkbenchClosedHandler(object sender, EventArgs e)
		{
			ExitThread();
		}

		[Experimental("Might work for you, esp. if its a simple case, or might fail.")]
		public void Restart()
		{
			m_Workbench.Closed -= WorkbenchClosedHandler;
			m_Workbench.Close(true);
			if (!m_Container.Remove("ixvivex.ui.workbench.internal.workbench"))
			{
				MessageBox.Show(Properties.Resources.WorkbenchLauncherFailedToRemoveWorkbench);
			}
			CreateWorkbench();
		}

		public event EventHandler<InitializedEventArgs> Initialized;
	}
}
