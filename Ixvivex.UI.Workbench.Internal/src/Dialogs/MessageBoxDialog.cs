using System;
using System.Drawing;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.Dialogs;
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
	internal class MessageBoxDialog : Form, IMessageBoxDialog, IDialogInitialize
	{
		/// <summary>
		/// Per-instance fields; the interface setters store values here and the show methods read
		/// them.
		/// </summary>
		private Button okButton;
		private Panel buttonPanel;
		private Panel contentPanel;
		private readonly MessageDialogContent m_Content = new MessageDialogContent();
		private bool modifierDialogStyle;
		private MessageDialogStyle m_Style;
		private string m_Context;
		private string m_Title;
		/// <summary>
		/// Read only by WireEvents during construction. It defaults to true so the OK button closes
		/// the form.
		/// </summary>
		private bool m_AutomaticCloseOnButtonClick = true;
		private DialogStartPosition m_StartPosition = DialogStartPosition.CenterScreen;
		private string m_Id;

		/// <summary>
		/// Initializes a new instance of the <see cref="MessageBoxDialog" /> class.
		/// </summary>
		public MessageBoxDialog()
		{
			InitializeComponent();
			WireEvents();
		}

		/// <summary>
		/// Called once from the constructor, before any caller can set AutomaticCloseOnButtonClick,
		/// so the handler is attached whenever the field still holds its initial true.
		/// </summary>
		private void WireEvents()
		{
			if (m_AutomaticCloseOnButtonClick)
			{
				okButton.Click += okButton_Click;
			}
		}

		/// <summary>
		/// Puts the system icon for the current style into the content area. None and any unlisted
		/// value leave the previous image in place.
		/// </summary>
		private void ModifierDialogStyle()
		{
			if (m_Style != MessageDialogStyle.None)
			{
				switch (m_Style)
				{
					case MessageDialogStyle.Error:
						m_Content.Image = SystemIcons.Error.ToBitmap();
						break;
					case MessageDialogStyle.Information:
						m_Content.Image = SystemIcons.Information.ToBitmap();
						break;
					case MessageDialogStyle.Question:
						m_Content.Image = SystemIcons.Question.ToBitmap();
						break;
					case MessageDialogStyle.Warning:
						m_Content.Image = SystemIcons.Warning.ToBitmap();
						break;
				}
			}
		}

		#region IMessageBoxDialog Members

		/// <summary>
		/// Gets or sets the content of the <see cref="MessageBoxDialog" />.
		/// </summary>
		/// <value>
		/// The content.
		/// </value>
		public string Content
		{
			get
			{
				return m_Content.MessageText;
			}
			set
			{
				m_Content.MessageText = value;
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
				return Content;
			}
			set
			{
				Content = value;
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
				// Marks that a style was chosen explicitly. Only then do the show methods apply
				// the icon, so a dialog whose style was never set keeps the content's own image.
				modifierDialogStyle = true;
				m_Style = value;
			}
		}

		#endregion

		#region IDialogWithContext Members

		/// <summary>
		/// Gets or sets the context of this dialog
		/// </summary>
		/// <value>The context.</value>
		public string Context
		{
			get
			{
				return m_Context;
			}
			set
			{
				m_Context = value;
			}
		}

		/// <summary>
		/// Gets or sets the title of this dialog
		/// </summary>
		/// <value>The title.</value>
		public string Title
		{
			get
			{
				return m_Title;
			}
			set
			{
				m_Title = value;
				// Mirrors the title into the form caption, so the window text always follows the
				// last assigned title.
				Text = m_Title;
			}
		}

		#endregion

		#region IDialogWithStartPosition Members

		/// <summary>
		/// Sets the automatic close on button click.
		/// </summary>
		/// <value><c>true</c> if automatic; otherwise, <c>false</c>.</value>
		public bool AutomaticCloseOnButtonClick
		{
			set
			{
				m_AutomaticCloseOnButtonClick = value;
			}
		}

		#endregion

		#region IIdentifiable<String> Members

		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		/// <value>The id.</value>
		public string Id
		{
			get
			{
				return m_Id;
			}
			set
			{
				m_Id = value;
			}
		}

		#endregion

		#region INonModalDialog Members

		/// <summary>
		/// Shows the dialog as modal dialog using the <see cref="DecisionRequestResult"/> to determine the result of user interaction.
		/// </summary>
		/// <returns>The decision requested from the user.</returns>
		public DecisionRequestResult ShowModal()
		{
			// Init must run before the style and ShowDialog so the content panel and the native
			// start position are in place when the form is created.
			Init();

			if (modifierDialogStyle)
			{
				ModifierDialogStyle();
			}

			DialogResult result = ShowDialog();
			return DialogResultConverter.ConvertToResult(result);
		}

		/// <summary>
		/// Shows the dialog as modal dialog using the <see cref="DecisionRequestResult"/> to determine the result of user interaction.
		/// </summary>
		/// <param name="owner">The parent of the dialog.</param>
		/// <returns>The decision requested from the user.</returns>
		public DecisionRequestResult ShowModal(object owner)
		{
			Init();

			if (modifierDialogStyle)
			{
				ModifierDialogStyle();
			}

			// The owner must implement IWin32Window, or this cast throws InvalidCastException. A
			// null owner passes the cast.
			DialogResult result = ShowDialog((IWin32Window)owner);
			return DialogResultConverter.ConvertToResult(result);
		}

		/// <summary>
		/// Shows the dialog as non-modal dialog.
		/// </summary>
		public void Show()
		{
			Init();

			if (modifierDialogStyle)
			{
				ModifierDialogStyle();
			}

			base.Show();
		}

		/// <summary>
		/// Shows the dialog as non-modal dialog.
		/// </summary>
		/// <param name="owner">The parent of the dialog.</param>
		public void Show(object owner)
		{
			Init();

			if (modifierDialogStyle)
			{
				ModifierDialogStyle();
			}

			base.Show((IWin32Window)owner);
		}

		#endregion

		/// <summary>
		/// Gets or sets the position of the dialog on the screen
		/// </summary>
		/// <value>The position of the dialog on the screen.</value>
		public DialogStartPosition StartPosition
		{
			get
			{
				return m_StartPosition;
			}
			set
			{
				m_StartPosition = value;
			}
		}

		/// <summary>
		/// Docks the content into its panel and translates the dialog start position into the
		/// Windows Forms value. Runs on every show.
		/// </summary>
		private void Init()
		{
			contentPanel.Controls.Add(m_Content);
			m_Content.Dock = DockStyle.Fill;

			switch (StartPosition)
			{
				case DialogStartPosition.CenterParent:
					// The center of the operating user area.
					base.StartPosition = FormStartPosition.CenterParent;
					break;
				case DialogStartPosition.WindowsDefaultBounds:
					base.StartPosition = FormStartPosition.WindowsDefaultBounds;
					break;
				case DialogStartPosition.WindowsDefaultLocation:
					base.StartPosition = FormStartPosition.WindowsDefaultLocation;
					break;
				case DialogStartPosition.CenterScreen:
					// The center of the visible operating section of the current screen
					base.StartPosition = FormStartPosition.CenterScreen;
					break;
				case DialogStartPosition.Manual:
					base.StartPosition = FormStartPosition.Manual;
					break;
				// An enum value without a case here fails at show time instead of falling back to
				// a default position.
				default:
					throw new NotImplementedException("Unexpected ViewPosition element.");
			}
		}

		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageBoxDialog));
			okButton = new Button();
			buttonPanel = new Panel();
			contentPanel = new Panel();
			buttonPanel.SuspendLayout();
			SuspendLayout();
			// 
			// okButton
			// 
			resources.ApplyResources(okButton, "okButton");
			okButton.DialogResult = DialogResult.OK;
			okButton.MaximumSize = new System.Drawing.Size(75, 23);
			okButton.MinimumSize = new System.Drawing.Size(75, 23);
			okButton.Name = "okButton";
			okButton.UseVisualStyleBackColor = true;
			// 
			// buttonPanel
			// 
			buttonPanel.Controls.Add(okButton);
			resources.ApplyResources(buttonPanel, "buttonPanel");
			buttonPanel.MaximumSize = new System.Drawing.Size(0, 29);
			buttonPanel.MinimumSize = new System.Drawing.Size(0, 29);
			buttonPanel.Name = "buttonPanel";
			// 
			// contentPanel
			// 
			resources.ApplyResources(contentPanel, "contentPanel");
			contentPanel.Name = "contentPanel";
			// 
			// MessageBoxDialog
			// 
			resources.ApplyResources(this, "$this");
			Controls.Add(contentPanel);
			Controls.Add(buttonPanel);
			Name = "MessageBoxDialog";
			buttonPanel.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}
	
		/// <summary>
		/// The button's DialogResult already ends a modal run. This handler also closes the form
		/// when it is shown non-modally.
		/// </summary>
		private void okButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Explicit IDialog member that routes to the Form's own Close.
		/// </summary>
		void IDialog.Close()
		{
			Close();
		}

		Icon IDialogInitialize.Icon
		{
			set
			{
				Icon = value;
			}
		}
	}
}
