using System;
using System.ComponentModel;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.Dialogs;

namespace Ixvivex.UI.Workbench.Internal.Dialogs
{
	/// <summary>
	/// Control for text input dialog
	/// </summary>
	public class TextInputControl : UserControl, IDialogAware
	{
		private IContainer components;
		/// <summary>
		/// Internal so TextInputDialog can read and set the label and the text box directly.
		/// </summary>
		internal Label messageContainer;
		internal TextBox inputContainer;
		private Panel panTop;

		/// <summary>
		/// Initializes a new instance of the <see cref="TextInputControl"/> class.
		/// </summary>
		public TextInputControl()
		{
			InitializeComponent();
		}

		#region IDialogAware Members

		private IDialog m_OwningDialog;

		/// <summary>
		/// Gets the owning dialog.
		/// </summary>
		/// <value>The owning dialog.</value>
		public IDialog OwningDialog
		{
			get
			{
				return m_OwningDialog;
			}
		}

		/// <summary>
		/// Configures the control.
		/// </summary>
		/// <remarks>
		/// This method may only be called once, failure causes an excpetion.
		/// </remarks>
		/// <param name="owningDialog">The owning dialog.</param>
		public void Configure(IDialog owningDialog)
		{
			// Write-once: a second call throws even with the same dialog. A null argument leaves
			// the field null, so a later call still succeeds.
			if (m_OwningDialog == null)
			{
				m_OwningDialog = owningDialog;
			}
			else
			{
				throw new PlatformConfigurationException("Write Once Configuration Violation");
			}
		}

		/// <summary>
		/// Gets the control.
		/// </summary>
		/// <value>The control.</value>
		public Object Control
		{
			get
			{
				// Returns itself so the host can place it as a Windows Forms control.
				return this;
			}
		}

		#endregion

		/// <summary>
		/// Releases the unmanaged resources used by the control and optionally releases the managed resources.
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

		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(TextInputControl));
			messageContainer = new Label();
			inputContainer = new TextBox();
			panTop = new Panel();
			panTop.SuspendLayout();
			SuspendLayout();
			// 
			// messageContainer
			// 
			resources.ApplyResources(messageContainer, "messageContainer");
			messageContainer.Name = "messageContainer";
			// 
			// inputContainer
			// 
			resources.ApplyResources(inputContainer, "inputContainer");
			inputContainer.Name = "inputContainer";
			// 
			// panTop
			// 
			panTop.Controls.Add(messageContainer);
			resources.ApplyResources(panTop, "panTop");
			panTop.Name = "panTop";
			// 
			// TextInputControl
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(inputContainer);
			Controls.Add(panTop);
			MinimumSize = new System.Drawing.Size(100, 15);
			Name = "TextInputControl";
			panTop.ResumeLayout(false);
			panTop.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
