/*
 * Hosts the workbench's top-level windows and runs a close protocol shared by the whole workbench
 * and its single windows. OpenWindow resolves a perspective, builds a WorkbenchWindow, docks the
 * current page into it, loads the perspective and hooks the window's Closing and Disposed events
 * to the handlers here. A workbench close goes through PerformPreClose (Closing event and optional
 * user confirmation), closing of parts, closing of each window, then PerformPostClose (disposing
 * parts, Closed event). Closing the last window by hand runs the same steps through the window
 * handlers instead. The flags m_Closing, m_IsForcedClose and m_Closed carry that state between the
 * handlers, and window geometry is kept in Configuration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.InputBindings;
using Ixvivex.UI.Workbench.Internal.Resources;
using Microsoft.Win32;
using Status = Ixvivex.Core.Runtime.Status;

namespace Ixvivex.UI.Workbench.Internal
{
	[Component(typeof(IWorkbench), typeof(Workbench), "ixvivex.ui.workbench.internal.workbench", "ixvivex.ui.workbench.internal")]
	internal class Workbench : IWorkbench, IDisposable
	{
		private const string ComponentId = "ixvivex.ui.workbench.internal.workbench";
		private const string AskUserToConfirmOnWorkbenchClose = "AskUserToConfirmOnWorkbenchClose";
		private readonly IProduct m_Product;
		private readonly IPageService m_PageService;
		private readonly IPartRegistry m_PartRegistry;
		private readonly IObjectBuilderService m_ObjectBuilderService;
		private readonly IStatusService m_StatusService;
		private readonly ILabelDecoratorService m_LabelDecoratorService;
		private readonly UI.Dialogs.IDialogFactory m_DialogFactory;
		/// <summary>
		/// Set only by Close, so it keeps its value afterwards; while true, vetoes from Closing and
		/// WindowClosing handlers are ignored and no confirmation dialog is shown.
		/// </summary>
		private bool m_IsForcedClose;
		/// <summary>
		/// True from PerformPreClose until a veto; it tells the window handlers that a workbench
		/// close is under way, and the window loop in InnerClose stops as soon as it turns false.
		/// </summary>
		private bool m_Closing;
		/// <summary>
		/// Set at the end of PerformPostClose; Dispose forces a close only while it is still false.
		/// </summary>
		private bool m_Closed;
		/// <summary>
		/// The last window whose own closing started the workbench close; when that window is
		/// disposed, WindowClosedHandler runs PerformPostClose.
		/// </summary>
		private Form m_LastWindowInitiatiatingClose;
		/// <summary>
		/// The logger is created on first use, for the runtime type of this instance.
		/// </summary>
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
		private readonly ILogProvider m_LogProvider;
		private readonly IIconResourceService m_IconResourceService;
		private readonly IInputBindingManager m_InputBindingManager;
		private readonly IContextService m_ContextService;
		/// <summary>
		/// Read once per instance; the default false means the confirmation dialog is skipped and
		/// closes are always confirmed.
		/// </summary>
		private readonly bool m_AskUserToConfirmOnWorkbenchClose = Utils.ReadAppSetting(AskUserToConfirmOnWorkbenchClose, false);
		private ILog m_Log;

		public Workbench(IProduct product, IPageService pageService, IPartRegistry partRegistry, IObjectBuilderService objectBuilderService, IStatusService statusService, ILabelDecoratorService labelDecoratorService, UI.Dialogs.IDialogFactory dialogFactory, IInputBindingManager inputBindingManager, IContextService contextService, ILogProvider logProvider, IIconResourceService iconResourceService)
		{
			m_Product = product;
			m_StatusService = statusService;
			m_LabelDecoratorService = labelDecoratorService;
			m_DialogFactory = dialogFactory;
			m_PageService = pageService;
			m_PartRegistry = partRegistry;
			m_ObjectBuilderService = objectBuilderService;
			m_LogProvider = logProvider;
			m_IconResourceService = iconResourceService;
			m_InputBindingManager = inputBindingManager;
			m_ContextService = contextService;
			m_ContextService.Activate("Ixvivex.UI.InputBindings.ActiveInputBindingManager", m_InputBindingManager);
			// SessionEnding is a static event, so this subscription keeps the instance referenced
			// until Dispose removes it.
			RegisterSystemEvents();
		}

		[OptionalDependency]
		public IWorkbenchConfiguration Configuration
		{
			// Falls back to the application settings object when no configuration was injected.
			get => m_Configuration ?? WorkbenchConfiguration.Instance;
			set => m_Configuration = value;
		}

		private void ConfigureWindow(WorkbenchWindow workbenchWindow)
		{
			workbenchWindow.Text = GetWorkbenchWindowTitle();
			workbenchWindow.Icon = m_Product.Icon;
			workbenchWindow.IsAccessible = true;
			RestoreWindowPosition(workbenchWindow);
			workbenchWindow.StatusBarEnabled = Properties.Settings.Default.UseStatusBar;
		}

		/// <summary>
		/// Prefers a labeler registered for this product's InternalName, else the default workbench
		/// window labeler, and resolves the icon id it returns through the icon resource service.
		/// </summary>
		private Icon GetWorkbenchWindowIcon()
		{
			string iconId;
			if (m_LabelDecoratorService.Contains(SpecificProductLabeler))
			{
				iconId = m_LabelDecoratorService.GetIconId(m_Product, SpecificProductLabeler);
			}
			else
			{
				iconId = m_LabelDecoratorService.GetIconId(m_Product, "ixvivex.ui.workbench.internal.labelDecorators.defaultWorkbenchWindowLabeler");
			}
			return m_IconResourceService.GetIcon(iconId);
		}

		private string SpecificProductLabeler => "ixvivex.ui.workbench.window.labeler." + m_Product.InternalName;

		/// <summary>
		/// Same labeler choice as for the icon: the product-specific labeler if one is registered,
		/// otherwise the default one.
		/// </summary>
		private string GetWorkbenchWindowTitle()
		{
			if (m_LabelDecoratorService.Contains(SpecificProductLabeler))
			{
				return m_LabelDecoratorService.GetName(m_Product, SpecificProductLabeler);
			}
			return m_LabelDecoratorService.GetName(m_Product, "ixvivex.ui.workbench.internal.labelDecorators.defaultWorkbenchWindowLabeler");
		}

		/// <summary>
		/// Configures the page service's current page against this window and, when the page is a
		/// Control, docks it to fill the window's widget; layout is suspended so the add and dock
		/// are laid out once, and resumed in finally even if Configure throws.
		/// </summary>
		private void AddPage(Form form)
		{
			IPage currentPage = m_PageService.CurrentPage;
			form.SuspendLayout();
			try
			{
				currentPage.Configure((IWorkbenchWindow) form);
				if (currentPage is Control newPageAsControl)
				{
					((Control)((IWorkbenchWindow)form).Widget).Controls.Add(newPageAsControl);
					newPageAsControl.Dock = DockStyle.Fill;
				}
			}
			finally
			{
				form.ResumeLayout(true);
			}
		}

		public void OpenWindow()
		{
			OpenWindow("ixvivex.ui.workbench.startPerspective");
		}

		/// <summary>
		/// An unknown id falls back to the empty perspective, and if that is missing too the window
		/// opens with no perspective; each miss is reported as a warning status, not thrown.
		/// Example: an id that is not registered, with no empty perspective either, gives two
		/// warnings and a window with nothing loaded.
		/// </summary>
		public void OpenWindow(string perspectiveId)
		{
			if (!m_PageService.TryGetPerspective(perspectiveId, out var perspective))
			{
				string message = string.Format(CultureInfo.InvariantCulture, "Perspective '{0}' for new window doesn't exist.", perspectiveId);
				m_StatusService.HandleStatus(Status.CreateOperationOngoingWithWarning(message));
				if (!m_PageService.TryGetPerspective("ixvivex.ui.workbench.emptyPerspective", out perspective))
				{
					message = string.Format(CultureInfo.InvariantCulture, "Empty perspective for new window doesn't exist.");
					m_StatusService.HandleStatus(Status.CreateOperationOngoingWithWarning(message));
					perspective = null;
				}
			}
			NewWindowWithOrWithoutPerspective(perspective);
		}

		public void OpenWindow(IPerspective perspective)
		{
			NewWindowWithOrWithoutPerspective(perspective);
		}

		/// <summary>
		/// Order matters: the window is listed before AddPage, the page is attached before the
		/// perspective loads into it, and the close handlers are wired before the window becomes
		/// visible; WindowOpened is raised last, once the window is shown and active.
		/// </summary>
		private void NewWindowWithOrWithoutPerspective(IPerspective perspectiveOrNull)
		{
			WorkbenchWindow workbenchWindow = m_ObjectBuilderService.BuildTransient<WorkbenchWindow>(typeof(WorkbenchWindow));
			OnWindowOpening(workbenchWindow);
			ConfigureWindow(workbenchWindow);
			m_Windows.Add(workbenchWindow);
			AddPage(workbenchWindow);
			if (perspectiveOrNull != null)
			{
				m_PageService.LoadPerspective(perspectiveOrNull);
			}
			m_ActiveWindow = workbenchWindow;
			WireWindowEvents(workbenchWindow);
			workbenchWindow.Visible = true;
			workbenchWindow.BringToFront();
			workbenchWindow.Activate();

			OnWindowOpened(workbenchWindow);
		}

		public void Open()
		{
			OnOpening();
			OnOpened();
		}

		/// <summary>
		/// Entry point for a workbench-wide close; a forced close ignores every veto and skips the
		/// confirmation dialog.
		/// </summary>
		public void Close(bool forced)
		{
			m_IsForcedClose = forced;
			InnerClose();
		}

		private void InnerClose()
		{
			PerformPreClose(out var cancel);
			if (cancel)
			{
				return;
			}
			CloseWorkbenchParts();
			if (m_Windows.Count > 0)
			{
				// Closing a shown window disposes it, and WindowClosedHandler then removes it from
				// m_Windows, so the loop advances; a window that vetoes clears m_Closing and ends
				// the loop with the remaining windows left open.
				while (m_Windows.Count > 0 && m_Closing)
				{
					m_Windows[0].Close();
				}
			}
			// After a window veto m_Closing is false here, so PerformPostClose only sets m_Closed.
			PerformPostClose();
		}

		/// <summary>
		/// Sets m_Closing before raising Closing. Outcomes: unforced and vetoed gives cancel plus
		/// CloseCanceled; forced clears cancel; otherwise the user confirmation decides, and a No
		/// also resets m_Closing and raises CloseCanceled.
		/// </summary>
		private void PerformPreClose(out bool cancel)
		{
			m_Closing = true;
			OnClosing(out cancel);
			if (!m_IsForcedClose & cancel)
			{
				m_Closing = false;
				OnCloseCanceled();
			}
			else
			{
				if (m_IsForcedClose)
				{
					cancel = false;
				}
				else if (!GetUserConfirmsClose())
				{
					cancel = true;
					m_Closing = false;
					OnCloseCanceled();
				}
			}
		}

		/// <summary>
		/// Returns true without a dialog unless the app setting enables confirmation; any dialog
		/// result other than No counts as confirming.
		/// </summary>
		private bool GetUserConfirmsClose()
		{
			if (!m_AskUserToConfirmOnWorkbenchClose)
			{
				return true;
			}
			var dialog = m_DialogFactory.CreateDialog<UI.Dialogs.IMessageDialog>("ixvivex.ui.workbench.internal.dialogs.messageDialog", GetType().Name);
			dialog.Style = MessageDialogStyle.Question;
			dialog.Title = "Close " + GetWorkbenchWindowTitle();
			// Format arguments are, in order, the user name, a line break and the application's
			// product name.
			dialog.MessageText = string.Format(Messages.GetUserConfirmsCloseMessageText, Environment.UserName, Environment.NewLine, Application.ProductName);
			dialog.Buttons = new[]
			{
				ButtonType.No, ButtonType.Yes
			};
			return dialog.ShowModal() != DecisionRequestResult.No;
		}

		/// <summary>
		/// Closes every registered part; runs once from InnerClose and again from
		/// WindowClosingHandler for each window that closes without a veto while a workbench close
		/// is under way.
		/// </summary>
		private void CloseWorkbenchParts()
		{
			if (m_Closing || m_IsForcedClose)
			{
				foreach (IWorkbenchPart workbenchPart in m_PartRegistry.Parts)
				{
					workbenchPart.Close();
				}
			}
		}

		/// <summary>
		/// Disposes parts and raises Closed only while the close is in progress or forced; m_Closed
		/// is set either way.
		/// </summary>
		private void PerformPostClose()
		{
			if (m_Closing || m_IsForcedClose)
			{
				foreach (IWorkbenchPart workbenchPart in m_PartRegistry.Parts)
				{
					workbenchPart.Dispose();
				}
				OnClosed();
			}
			m_Closed = true;
		}

		/// <summary>
		/// Handles Closing for every workbench window. When the only window closes while no
		/// workbench close is running, the workbench pre-close runs here first and can veto the
		/// window close; that window is then remembered so its disposal completes the close. Each
		/// window then stores its geometry and raises WindowClosing, whose veto also resets
		/// m_Closing.
		/// </summary>
		private void WindowClosingHandler(object sender, CancelEventArgs e)
		{
			var form = (Form)sender;
			if (m_Windows.Count == 1 && !m_Closing)
			{
				PerformPreClose(out var cancel);
				if (!m_IsForcedClose & cancel)
				{
					e.Cancel = true;
					OnWindowCloseCanceled((IWorkbenchWindow)form);
					return;
				}
				m_LastWindowInitiatiatingClose = form;
			}
			// Stored before WindowClosing is raised, so the geometry is saved even when a handler
			// vetoes.
			StoreWindowPosition(form);
			OnWindowClosing((IWorkbenchWindow)form, out var cancelByWindow);
			if (!m_IsForcedClose & cancelByWindow)
			{
				e.Cancel = true;
				OnWindowCloseCanceled((IWorkbenchWindow)form);
				OnCloseCanceled();
				m_Closing = false;
			}
			else
			{
				CloseWorkbenchParts();
			}
		}

		/// <summary>
		/// Bound to Disposed; it unhooks the window, drops it from the list and raises WindowClosed
		/// before any post-close step.
		/// </summary>
		private void WindowClosedHandler(object sender, EventArgs e)
		{
			var form = (Form)sender;
			UnwireWindowEvents(form);
			RemoveWindow(form);
			OnWindowClosed((IWorkbenchWindow)form);
			if (m_LastWindowInitiatiatingClose == form)
			{
				PerformPostClose();
			}
		}

		/// <summary>
		/// If the list becomes empty while no close is running, for example when a window is
		/// disposed without passing through the last-window branch, the workbench closes itself
		/// unforced.
		/// </summary>
		private void RemoveWindow(Form window)
		{
			m_Windows.Remove(window);
			if (m_Windows.Count == 0 && !m_Closing)
			{
				Close(false);
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Removes the static SessionEnding subscription and forces a close if none has finished.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				DeregisterSystemEvents();
				if (!m_Closed)
				{
					Close(true);
				}
			}
		}

		public IWorkbenchWindow ActiveWindow => m_ActiveWindow;

		private void OnWindowClosing(IWorkbenchWindow window, out bool cancel)
		{
			if (WindowClosing != null)
			{
				var e = new WorkbenchWindowClosingEventArgs(this, window, m_IsForcedClose);
				WindowClosing(this, e);
				cancel = e.Cancel;
				return;
			}
			cancel = false;
		}

		public event EventHandler<WorkbenchWindowClosingEventArgs> WindowClosing;

		private void OnWindowClosed(IWorkbenchWindow window)
		{
			WindowClosed?.Invoke(this, new WorkbenchWindowClosedEventArgs(this, window, m_IsForcedClose));
		}
		public event EventHandler<WorkbenchWindowClosedEventArgs> WindowClosed;

		private void OnWindowOpening(IWorkbenchWindow window)
		{
			if (WindowOpening != null)
			{
				var e = new WorkbenchWindowOpeningEventArgs(this, window);
				WindowOpening(this, e);
			}
		}

		public event EventHandler<WorkbenchWindowOpeningEventArgs> WindowOpening;

		private void OnWindowOpened(IWorkbenchWindow window)
		{
			WindowOpened?.Invoke(this, new WorkbenchWindowOpenedEventArgs(this, window));
		}
		public event EventHandler<WorkbenchWindowOpenedEventArgs> WindowOpened;

		private void OnWindowCloseCanceled(IWorkbenchWindow window)
		{
			WindowCloseCanceled?.Invoke(this, new WorkbenchWindowCloseCanceledEventArgs(this, window));
		}
		public event EventHandler<WorkbenchWindowCloseCanceledEventArgs> WindowCloseCanceled;

		/// <summary>
		/// Set by a session-ending notification and never cleared; while true, StoreWindowPosition
		/// updates Configuration in memory but does not save it.
		/// </summary>
		private bool m_SystemIsShuttingDown;

		private void RegisterSystemEvents()
		{
			if (Log.IsDebugEnabled)
			{
				Log.Debug("Registering for system shutdown.");
			}
			SystemEvents.SessionEnding += SystemSessionEnding;
		}

		private void DeregisterSystemEvents()
		{
			if (Log.IsDebugEnabled)
			{
				Log.Debug("Deregistering for system shutdown.");
			}
			SystemEvents.SessionEnding -= SystemSessionEnding;
		}

		/// <summary>
		/// Also hooked to each window's own SessionEnding event, so either source sets the flag.
		/// </summary>
		private void SystemSessionEnding(object sender, EventArgs e)
		{
			m_SystemIsShuttingDown = true;
			Log.Info("System is shutting down.");
		}

		private void OnOpening()
		{
			if (Opening != null)
			{
				var e = new OpeningEventArgs(this);
				Opening(this, e);
			}
		}

		public event EventHandler<OpeningEventArgs> Opening;

		private void OnOpened()
		{
			Opened?.Invoke(this, new OpenedEventArgs(this));
		}

		public event EventHandler<OpenedEventArgs> Opened;

		private void OnClosing(out bool cancel)
		{
			if (Closing != null)
			{
				var e = new ClosingEventArgs(this, m_IsForcedClose);
				Closing(this, e);
				cancel = e.Cancel;
				return;
			}
			cancel = false;
		}

		public event EventHandler<ClosingEventArgs> Closing;

		private void OnClosed()
		{
			Closed?.Invoke(this, new ClosedEventArgs(this, m_IsForcedClose));
		}

		public event EventHandler<ClosedEventArgs> Closed;

		private void OnCloseCanceled()
		{
			CloseCanceled?.Invoke(this, new CloseCanceledEventArgs(this));
		}

		public event EventHandler<CloseCanceledEventArgs> CloseCanceled;

		private void RestoreWindowPosition(WorkbenchWindow workbenchWindow)
		{
			// The stored geometry is reset to (32,32) at 800x600 only when both X and Y are
			// negative; a position of (-10, 50) is applied as is. The reset is written back into
			// Configuration before it is applied.
			workbenchWindow.StartPosition = Configuration.WindowStartPosition;
			if (Configuration.WindowPosition.X < 0)
			{
				if (Configuration.WindowPosition.Y < 0)
				{
					Configuration.WindowPosition = new Point(32, 32);
					Configuration.WindowSize = new Size(800, 600);
				}
			}
			workbenchWindow.Location = Configuration.WindowPosition;
			workbenchWindow.Size = Configuration.WindowSize;
			workbenchWindow.WindowState = Configuration.WindowState;
		}

		private void StoreWindowPosition(Form window)
		{
			// When the window is maximized, RestoreBounds holds its normal bounds, so it reopens
			// at normal size and the Maximized state is restored separately.
			if (window.WindowState == FormWindowState.Maximized)
			{
				Configuration.WindowPosition = window.RestoreBounds.Location;
				Configuration.WindowSize = window.RestoreBounds.Size;
			}
			else
			{
				Configuration.WindowSize = window.Size;
				Configuration.WindowPosition = window.Location;
			}
			Configuration.WindowState = window.WindowState;
			if (!m_SystemIsShuttingDown)
			{
				Log.Info("Trying to store window position.");
				// Saves the application settings object, which is what Configuration returns
				// unless another configuration was injected.
				Properties.Settings.Default.Save();
			}
			else
			{
				Log.Warn("Omitted saving window positions: system is shutting down.");
			}
		}

		private void UnwireWindowEvents(Form form)
		{
			form.Closing -= WindowClosingHandler;
			form.Disposed -= WindowClosedHandler;
		}

		private void WireWindowEvents(WorkbenchWindow form)
		{
			form.Closing += WindowClosingHandler;
			// Disposed, not a closed event, triggers WindowClosedHandler.
			form.Disposed += WindowClosedHandler;
			form.SessionEnding += SystemSessionEnding;
		}

		/// <summary>
		/// Returns a copy, so callers can iterate while windows are closing.
		/// </summary>
		public Form[] Windows => m_Windows.ToArray();

		private readonly List<Form> m_Windows = new List<Form>();
		private IWorkbenchConfiguration m_Configuration;
		private IWorkbenchWindow m_ActiveWindow;
	}

	public static class WorkbenchConfiguration
	{
		/// <summary>
		/// The application settings object doubles as the default workbench configuration.
		/// </summary>
		public static IWorkbenchConfiguration Instance => Properties.Settings.Default;
	}
}
