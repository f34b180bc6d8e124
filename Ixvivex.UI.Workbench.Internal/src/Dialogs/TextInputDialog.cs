/*
 * A text-prompt dialog built on the shared Dialog base: InitializeComponent places a
 * TextInputControl in the base content panel, and Message, Input, Multiline, ReadOnly and
 * MaxLength read and write that control's label and text box. The constructor runs
 * InitializeComponent, so the control exists before any of these properties is used.
 */
using System;
using System.ComponentModel;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.WinForms.Dialogs;

namespace Ixvivex.UI.Workbench.Internal.Dialogs
{
	/// <summary>
	/// Dialog for text input
	/// </summary>
	[DelayInitializePart]
	internal class TextInputDialog : Dialog, ITextInputDialog
	{
		private TextInputControl m_TextInputControl;

		public TextInputDialog([NotNull] IGlobalizationService globalizationService, IStatusService statusService, ILogProvider logProvider, IIconResourceService iconResourceService)
			: base(globalizationService, statusService, logProvider, iconResourceService)
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(TextInputDialog));
			m_TextInputControl = new TextInputControl();
			panelContent.SuspendLayout();
			splitContainerMain.SuspendLayout();
			SuspendLayout();
			// 
			// panelContent
			// 
			panelContent.Controls.Add(m_TextInputControl);
			resources.ApplyResources(panelContent, "panelContent");
			// 
			// splitContainerMain
			// 
			resources.ApplyResources(splitContainerMain, "splitContainerMain");
			// 
			// panelButtons
			// 
			resources.ApplyResources(panelButtons, "panelButtons");
			// 
			// m_TextInputControl
			// 
			resources.ApplyResources(m_TextInputControl, "m_TextInputControl");
			m_TextInputControl.Name = "m_TextInputControl";
			// 
			// TextInputDialog
			// 
			resources.ApplyResources(this, "$this");
			Content = m_TextInputControl;
			ContentSize = new System.Drawing.Size(1775, 268);
			Name = "TextInputDialog";
			panelContent.ResumeLayout(false);
			panelContent.PerformLayout();
			splitContainerMain.ResumeLayout(false);
			ResumeLayout(false);
		}

		#region ITextInputDialog Members

		/// <summary>
		/// Gets or sets the input.
		/// </summary>
		/// <value>The input.</value>
		public string Input
		{
			get
			{
				return m_TextInputControl.inputContainer.Text;
			}
			set
			{
				m_TextInputControl.inputContainer.Text = value;
			}
		}

		/// <summary>
		/// Gets or sets the message.
		/// </summary>
		/// <value>The message.</value>
		public string Message
		{
			get
			{
				return m_TextInputControl.messageContainer.Text;
			}
			set
			{
				m_TextInputControl.messageContainer.Text = value;
			}
		}

		public bool Multiline
		{
			get
			{
				return m_TextInputControl.inputContainer.Multiline;
			}
			set
			{
				m_TextInputControl.inputContainer.Multiline = value;

				if (m_TextInputControl.ParentForm != null)
				{
					// Only on a form: the new height is top padding + label height + text box
					// height + bottom padding, keeping the current client width; e.g. padding 3
					// and 3, label 20, box 60 gives 86.
					ContentSize = new System.Drawing.Size(ClientSize.Width,
						m_TextInputControl.Padding.Top + m_TextInputControl.messageContainer.Height +
						m_TextInputControl.inputContainer.Height + m_TextInputControl.Padding.Bottom);
				}
			}
		}

		public bool ReadOnly
		{
			get
			{
				// Read-only disables the whole control, label included, rather than setting the
				// text box's own ReadOnly.
				return !m_TextInputControl.Enabled;
			}
			set
			{
				m_TextInputControl.Enabled = !value;
			}
		}

		public int MaxLength
		{
			get
			{
				return m_TextInputControl.inputContainer.MaxLength;
			}
			set
			{
				m_TextInputControl.inputContainer.MaxLength = value;
			}
		}

		#endregion

		#region IIdentifiable<String> Members

		string IIdentifiable<string>.Id
		{
			get
			{
				return Id;
			}
		}

		#endregion
	}
}
