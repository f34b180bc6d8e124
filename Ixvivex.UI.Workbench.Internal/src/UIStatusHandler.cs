using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.Core.Utilities;
using Ixvivex.UI;
using Ixvivex.UI.Dialogs;

namespace Ixvivex.UI.Workbench.Internal
{
	/// <summary>
	/// Handles Status class that use statusSeverity [error] and [information] if possible. 
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is a status handling class that has to deal with different severities.")]
	internal sealed class UIStatusHandler : IStatusHandler
	{
		private readonly IGlobalizationService m_GlobalizationService;
		private readonly IStatusService m_StatusService;
		private readonly ILogProvider m_LogProvider;
		private readonly IDialogFactory m_DialogFactory;
		private readonly IIconResourceService m_IconResourceService;
		/// <summary>
		/// The same segment name is used for registration and for SetStatusText, so the two must
		/// stay equal.
		/// </summary>
		private const string StatusBarSegmentName = "ui-status";
		private const string UiStatusMessageFooter = "status.ui.message.footer";
		private IStatusBarService m_StatusBarService;

		public UIStatusHandler([NotNull]IGlobalizationService globalizationService, IStatusService statusService, ILogProvider logProvider, IIconResourceService iconResourceService, IDialogFactory dialogFactory)
		{
			m_GlobalizationService = globalizationService;
			m_StatusService = statusService;
			m_LogProvider = logProvider;
			m_IconResourceService = iconResourceService;
			m_DialogFactory = dialogFactory;
		}

		[OptionalDependency]
		public IStatusBarService StatusBarService
		{
			get
			{
				// TryGetService runs only while the field is null, and the segment is registered
				// only when a lookup succeeds. A service found once is cached and not registered
				// again.
				if (m_StatusBarService == null && ServiceRegistry.Instance.TryGetService<IStatusBarService>(out m_StatusBarService))
				{
					m_StatusBarService.RegisterUser(GetType().Name, new StatusBarSegment(StatusBarSegmentName, Align.Left));
				}
				return m_StatusBarService;
			}
			set
			{
				// A null assignment is ignored, so a service once set cannot be cleared. Each
				// non-null value registers the segment on that service.
				if (value == null)
				{
					return;
				}
				m_StatusBarService = value;
				m_StatusBarService.RegisterUser(GetType().Name, new StatusBarSegment(StatusBarSegmentName, Align.Left));
			}
		}

		public bool Handle(IStatus status)
		{
			if (status == null)
			{
				throw new ArgumentNullException("status");
			}
			// Severities other than these three are not handled, and the method returns false for
			// them.
			switch (status.Severity)
			{
				case StatusSeverity.Error:
					// Handle errors
					HandleError(status);
					return true;
				case StatusSeverity.Warning:
					// Handle warnings
					UpdateStatusBar(status);
					return true;
				case StatusSeverity.Information:
					// Handle infos
					UpdateStatusBar(status);
					return true;
			}
			return false;
		}
		private void HandleError(IStatus status)
		{
			System.Diagnostics.Trace.Assert(status.Severity == StatusSeverity.Error, "Handle Error method should only handle Status with Error severity.");

			// Tell the user what has happened.
			IMessageDialog dialog = m_DialogFactory.CreateDialog<IMessageDialog>("ixvivex.ui.workbench.internal.dialogs.messageDialog", GetType().Name);
			dialog.Buttons = new[] { ButtonType.Yes, ButtonType.No };
			dialog.Style = MessageDialogStyle.Question;
			// Formatting the enum gives its member name, which is always "Error" here.
			dialog.Title = string.Format("{0}", status.Severity);

			// The translated footer is appended directly, with no separator.
			dialog.MessageText = status.ToString() + I18N.GetTranslatedString(UiStatusMessageFooter, m_GlobalizationService);

			if (dialog.ShowModal() == DecisionRequestResult.No)
			{
				// No.
				// Signal closing and wait for the closed signal after the runtime container has stopped.
				IWorkbench workbench;
				// If a workbench is registered, it is closed. Otherwise the Windows Forms message
				// loops are ended directly.
				if (ServiceRegistry.Instance.TryGetService(out workbench))
				{
					// Needs to be synchronized since shutting down at this point is very risky.
					workbench.Close(true);
				}
				else
				{
					// Workbench is already gone time to shut down the application.
					System.Windows.Forms.Application.Exit();
				}
			}
			else
			{
				// Handle the status information afterwards.
				UpdateStatusBar(status);
			}
		}
		private void UpdateStatusBar(IStatus status)
		{
			// With no status bar available, warnings and notices are dropped without any output.
			if (this.StatusBarService != null)
			{
				this.StatusBarService.AcquireFocus(GetType().Name);
				/*
				 *  Extract the message but exclude similar line breaks.
				 *  A message box dialog would show the message on it's own lines.
				 * 
				 *  Normal line break for Windows is \r\n so we replace both
				 * */
				var message = status.Message.Replace(System.Environment.NewLine, " ").Replace("\n", " ");
				StatusBarService.SetStatusText(GetType().Name, StatusBarSegmentName, message);
			}
		}
	}
}
