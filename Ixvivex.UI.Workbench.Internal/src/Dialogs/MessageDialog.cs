using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.Core.Utilities;
using Ixvivex.UI;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.WinForms.Dialogs;
using Ixvivex.UI.Workbench.Internal.Dialogs.DialogControls;

namespace Ixvivex.UI.Workbench.Internal.Dialogs
{
	/// <summary>
	/// Showing a modal to the user.
	/// </summary>
	/// <remarks>
	/// This class is NOT intended to be implemented by third parties.
	/// </remarks>
	[DelayInitializePart]
	public class MessageDialog : Dialog, IMessageDialog
	{
		/// <summary>
		/// Set only by the Style setter. While it is false, the show methods leave the icon and
		/// image untouched.
		/// </summary>
		private bool m_ModifierDialogStyle;
		private MessageDialogStyle m_Style = MessageDialogStyle.None;
		private IContainer components;

		/// <summary>
		/// Initializes a new instance of the <see cref="MessageDialog"/> class.
		/// </summary>
		public MessageDialog()
		{
			Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MessageDialog" /> class with dependency injection.
		/// </summary>
		/// <param name="globalizationService">The globalization service, required for internationalization</param>
		/// <param name="statusService">The status service, required for status information</param>
		/// <param name="logProvider">The log provider.</param>
		/// <param name="iconResourceService">The icon resource service.</param>
		/// <exception cref="System.ArgumentNullException">Thrown if one of the paramters is <c>null</c>.</exception>
		public MessageDialog([NotNull] IGlobalizationService globalizationService, IStatusService statusService, ILogProvider logProvider, IIconResourceService iconResourceService)
			: base(globalizationService, statusService, logProvider, iconResourceService)
		{
			Initialize();
		}

		private void Initialize()
		{
			InitializeComponent();

			// Hands the message control to the base Dialog as its content, so it must follow
			// InitializeComponent, which creates it.
			Content = messageContent;
			// KeyPreview lets the form see Ctrl+C before the focused child control handles it.
			KeyPreview = true;

			KeyDown += MessageDialog_KeyDown;
			Resizable = false;
		}

		private void MessageDialog_KeyDown(object sender, KeyEventArgs e)
		{
			// Copies only when there is text, because Clipboard.SetText throws on a null or empty
			// string.
			if (e.Control && !string.IsNullOrEmpty(MessageText) && (e.KeyValue == (int)Keys.C))
			{
				try
				{
					Clipboard.SetText(MessageText);
				}
				catch (ExternalException ex)
				{
					// The clipboard can be held by another process. A failed copy is logged and
					// the dialog stays open.
					Log.Error("Failed to copy message text to clipboard", ex);
				}
			}
		}

		#region IIdentifiable<String> Members

		string IIdentifiable<string>.Id
		{
			get
			{
				return Id;
			}
		}


		#endregion

		#region IMessageBoxDialog Members

		/// <summary>
		/// Gets or sets the content of the <see cref="MessageDialog"/>.
		/// </summary>
		/// <value>
		/// The content.
		/// </value>
		string IMessageBoxDialog.Content
		{
			get
			{
				return MessageText;
			}
			set
			{
				MessageText = value;
			}
		}

		/// <summary>
		/// Gets or sets the message text.
		/// </summary>
		/// <value>The message text.</value>
		public string MessageText
		{
			get
			{
				return messageContent.MessageText;
			}
			set
			{
				messageContent.MessageText = value;
			}
		}

		/// <summary>
		/// Sets the message style of dialog from severity.
		/// </summary>
		/// <param name="severity">The severity.</param>
		public void SetStyleFromSeverity(Severity severity)
		{
			Style = ConvertSeverityAndMessageStyle.Convert(severity);
		}

		/// <summary>
		/// Gets or sets the message style of dialog.
		/// </summary>
		/// <value>The message style.</value>
		public MessageDialogStyle Style
		{
			get
			{
				return m_Style;
			}
			set
			{
				m_ModifierDialogStyle = true;
				m_Style = value;
			}
		}

		/// <summary>
		/// Unlike MessageBoxDialog, this also sets the window icon. None or an unlisted style keeps
		/// the current image and icon but still resizes.
		/// </summary>
		private void ModifierDialogStyle()
		{
			switch (m_Style)
			{
				case MessageDialogStyle.Error:
					messageContent.Image = SystemIcons.Error.ToBitmap();
					Icon = SystemIcons.Error;
					break;
				case MessageDialogStyle.Information:
					messageContent.Image = SystemIcons.Information.ToBitmap();
					Icon = SystemIcons.Information;
					break;
				case MessageDialogStyle.Question:
					messageContent.Image = SystemIcons.Question.ToBitmap();
					Icon = SystemIcons.Question;
					break;
				case MessageDialogStyle.Warning:
					messageContent.Image = SystemIcons.Warning.ToBitmap();
					Icon = SystemIcons.Warning;
					break;
			}

			// Re-measures the content after the image may have changed size.
			ResizeContent();
		}

		#endregion

		/// <summary>
		/// Shows the dialog as modal dialog using the <see cref="DecisionRequestResult"/> to determine the result of user interaction.
		/// </summary>
		/// <returns>The decision requested from the user.</returns>
		public new DecisionRequestResult ShowModal()
		{
			// The style is applied at show time, so it may be set before or after the message
			// text.
			if (m_ModifierDialogStyle)
			{
				ModifierDialogStyle();
			}

			return base.ShowModal();
		}

		/// <summary>
		/// Shows the dialog as non-modal dialog.
		/// </summary>
		public new void Show()
		{
			if (m_ModifierDialogStyle)
			{
				ModifierDialogStyle();
			}

			base.Show();
		}

		/// <summary>
		/// Shows the dialog as modal dialog using the <see cref="DecisionRequestResult"/> to determine the result of user interaction.
		/// </summary>
		/// <param name="owner">The parent of the dialog.</param>
		/// <returns>The decision requested from the user.</returns>
		public new DecisionRequestResult ShowModal(object owner)
		{
			if (m_ModifierDialogStyle)
			{
				ModifierDialogStyle();
			}

			return base.ShowModal(owner);
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control" /> and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Dialogs.MessageDialog));
            this.messageContent = new MessageDialogContent();
            panelContent.SuspendLayout();
            splitContainerMain.SuspendLayout();
            SuspendLayout();
            // 
            // panelContent
            // 
            resources.ApplyResources(panelContent, "panelContent");
            panelContent.Controls.Add(messageContent);
            // 
            // splitContainerMain
            // 
            resources.ApplyResources(splitContainerMain, "splitContainerMain");
            // 
            // panelButtons
            // 
            resources.ApplyResources(panelButtons, "panelButtons");
            // 
            // messageContent
            // 
            resources.ApplyResources(messageContent, "messageContent");
            messageContent.Image = null;
            messageContent.MessageText = "Content";
            messageContent.Name = "messageContent";
            // 
            // MessageDialog
            // 
            resources.ApplyResources(this, "$this");
            ContentSize = new System.Drawing.Size(1194, 383);
            Name = "MessageDialog";
            panelContent.ResumeLayout(false);
            panelContent.PerformLayout();
            splitContainerMain.ResumeLayout(false);
            ResumeLayout(false);

		}
        #endregion

        /// <summary>
        /// Created in InitializeComponent. It is protected so derived dialogs can reach the message
        /// control.
        /// </summary>
        protected MessageDialogContent messageContent;

	}
}
