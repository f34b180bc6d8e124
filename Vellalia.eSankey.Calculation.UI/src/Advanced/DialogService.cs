using System;
using System.Collections.Generic;
using System.Linq;
#if WPF
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
#endif
using Vellalia.Core;
using Vellalia.Core.Application;
using Form = System.Windows.Forms.Form;
using DialogResult = System.Windows.Forms.DialogResult;
using NativeWindow = System.Windows.Forms.NativeWindow;
#if WPF
using IWin32Window = System.Windows.Interop.IWin32Window;
using MessageBox = System.Windows.MessageBox;
#endif

namespace Vellalia.eSankey.Calculation.UI.Advanced
{
	/// <summary>
	/// Shows dialogs and message boxes owned by the topmost open dialog, or by the application
	/// window when none is open. Before Enable is called, every method does nothing and returns
	/// null, None or false.
	/// </summary>
	[IoC]
	internal class DialogService : IDialogService, IManageDialogService
	{
		private readonly IApplicationWindowHandle m_ApplicationWindowHandle;
		private readonly IApplicationEventDispatcher m_Dispatcher;
		private bool m_Enabled;
		/// <summary>
		/// Holds the WPF windows and Forms currently shown modally. The top entry becomes the owner
		/// of the next dialog or message box.
		/// </summary>
		private readonly Stack<object> m_OpenedWindows = new Stack<object>();

		public DialogService(IApplicationWindowHandle applicationWindowHandle, IApplicationEventDispatcher dispatcher)
		{
			m_ApplicationWindowHandle = applicationWindowHandle ?? throw new ArgumentNullException(nameof(applicationWindowHandle));
			m_Dispatcher =  dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
		}

		void IManageDialogService.Enable()
		{
			m_Enabled = true;
		}

#if WPF
		public bool? ShowDialog<T>(Func<T> viewFactory) where T : Window
		{
			if (!m_Enabled)
			{
				return null;
			}

			if (viewFactory == null)
			{
				throw new ArgumentNullException(nameof(viewFactory));
			}

			var dialog = (Window)viewFactory();
			// The owner is chosen before the push, so the dialog never becomes its own owner.
			InitializeWpfDialogOwner(dialog);
			m_OpenedWindows.Push(dialog);
			var startTimeUtc = DateTime.UtcNow;

			bool? result;
			try
			{
				dialog.PreviewKeyDown += Dialog_PreviewKeyDown;
				result = dialog.ShowDialog();
			}
			finally
			{
				dialog.PreviewKeyDown -= Dialog_PreviewKeyDown;
				m_OpenedWindows.Pop();
			}

			// DialogShown is dispatched only after a normal close, with the time measured from
			// just before showing.
			m_Dispatcher.Dispatch(new DialogShown(new DialogId(GetTrackableName(dialog)), result, startTimeUtc));
			return result;
		}

		private void Dialog_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (!m_Enabled)
			{
				return;
			}

			if (e.Key == Key.F1)
			{
				m_Dispatcher.Dispatch(new ContextSensitiveHelpRequestedInDialog(sender.ToString()));
			}
		}

		private static string GetTrackableName(System.Windows.IFrameworkInputElement window)
		{
			if (!string.IsNullOrEmpty(window.Name))
			{
				return window.Name;
			}
			return window.GetType().Name;
		}
#endif

		public DialogResult ShowWinFormsDialog<T>(Func<T> viewFactory) where T : Form
		{
			if (!m_Enabled)
			{
				return DialogResult.None;
			}

			if (viewFactory == null)
			{
				throw new ArgumentNullException(nameof(viewFactory));
			}

			// The form is disposed once it is shown and tracked.
			using (var dialog = viewFactory())
			{
				var ownerHandle = GetWinFormsDialogOwnerHandle();

				m_OpenedWindows.Push(dialog);
				var startTimeUtc = DateTime.UtcNow;
				System.Windows.Forms.DialogResult result;
				try
				{
					// NativeWindow wraps the owner handle as the IWin32Window that Forms
					// ShowDialog expects.
					var window = new NativeWindow();
					window.AssignHandle(ownerHandle);

					result = dialog.ShowDialog(window);
				}
				finally
				{
					m_OpenedWindows.Pop();
				}

				m_Dispatcher.Dispatch(new DialogShown(new DialogId(GetTrackableName(dialog)), result.ToNullableBool(), startTimeUtc));
				return result;
			}
		}

		private string GetTrackableName(System.Windows.Forms.Control value)
		{
			if (!string.IsNullOrEmpty(value.Name))
			{
				return value.Name;
			}

			return value.GetType().Name;
		}

		public void ShowInfo(string message, string caption = "")
		{
			if (!m_Enabled)
			{
				return;
			}

#if WPF
			MessageBox.Show(GetOwnerForMessageBox(), message, caption, MessageBoxButton.OK, MessageBoxImage.Asterisk);
#else
			System.Windows.Forms.MessageBox.Show(GetOwnerForMessageBox(), message, caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
#endif
		}

		public void ShowError(string message, string caption = "")
		{
			if (!m_Enabled)
			{
				return;
			}

#if WPF
			MessageBox.Show(GetOwnerForMessageBox(), message, caption, MessageBoxButton.OK, MessageBoxImage.Hand);
#else
			System.Windows.Forms.MessageBox.Show(GetOwnerForMessageBox(), message, caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
#endif
		}

		public void ShowWarning(string message, string caption = "")
		{
			if (!m_Enabled)
			{
				return;
			}

#if WPF
			MessageBox.Show(GetOwnerForMessageBox(), message, caption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
#else
			System.Windows.Forms.MessageBox.Show(GetOwnerForMessageBox(), message, caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
#endif
		}

		public bool AskYesNo(string message, string caption = "")
		{
			if (!m_Enabled)
			{
				return false;
			}

			// No is the default button.
#if WPF
			return MessageBox.Show(GetOwnerForMessageBox(), message, caption, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) ==
			       MessageBoxResult.Yes;
#else
			return System.Windows.Forms.MessageBox.Show(GetOwnerForMessageBox(), message, caption, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2) ==
			       DialogResult.Yes;
#endif
		}

#if WPF
		/// <summary>
		/// A WPF MessageBox takes a Window as owner. When the owner is the application handle or a
		/// Forms dialog, a new Window is linked to that handle through WindowInteropHelper and
		/// passed instead.
		/// </summary>
		private System.Windows.Window GetOwnerForMessageBox()
		{
			if (!m_OpenedWindows.Any())
			{
				var window = new Window();
				var interopWindow = new System.Windows.Interop.WindowInteropHelper(window) {Owner = m_ApplicationWindowHandle.Handle};
				return window;
			}
			else
			{
				var osWindow = m_OpenedWindows.Peek();
				if (osWindow is Window wpfWindow)
				{
					return wpfWindow;
				}

				var formsWindow = (Form) osWindow;
				var window = new Window();
				var interopWindow = new System.Windows.Interop.WindowInteropHelper(window) {Owner = formsWindow.Handle};
				return window;
			}
		}

		private void InitializeWpfDialogOwner(Window dialog)
		{
			if (!m_OpenedWindows.Any())
			{
				var interopWindow = new System.Windows.Interop.WindowInteropHelper(dialog) {Owner = m_ApplicationWindowHandle.Handle};
			}
			else
			{
				var osWindow = m_OpenedWindows.Peek();
				if (osWindow is Window wpfWindow)
				{
					dialog.Owner = wpfWindow;
				}
				else
				{
					var formsWindow = (Form) osWindow;
					var interopWindow = new System.Windows.Interop.WindowInteropHelper(dialog) {Owner = formsWindow.Handle};
				}
			}
		}
#else
		/// <summary>
		/// A Forms MessageBox is owned by the topmost open dialog, or by the application window.
		/// </summary>
		private System.Windows.Forms.IWin32Window GetOwnerForMessageBox()
		{
			var window = new NativeWindow();
			window.AssignHandle(GetWinFormsDialogOwnerHandle());
			return window;
		}
#endif

		/// <summary>
		/// A WPF window on top of the stack must implement IWin32Window to own a Forms dialog,
		/// otherwise this throws.
		/// </summary>
		private IntPtr GetWinFormsDialogOwnerHandle()
		{
			if (!m_OpenedWindows.Any())
			{
				return m_ApplicationWindowHandle.Handle;
			}

			var osWindow = m_OpenedWindows.Peek();
			if (osWindow is Form formsWindow)
			{
				return formsWindow.Handle;
			}

#if WPF
			if (osWindow is IWin32Window win32Window)
			{
				return win32Window.Handle;
			}
#endif

			throw new InvalidOperationException(
				$"To allow wpf dialogs as parent for winforms dialogs you have to implement System.Windows.Interop.IWin32Window in {osWindow.GetType()}." +
				$"{Environment.NewLine}Sample implementation: public IntPtr Handle => new WindowInteropHelper(this).Handle;");
		}
	}
}
