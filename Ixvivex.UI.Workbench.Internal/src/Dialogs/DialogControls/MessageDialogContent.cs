using System;
using System.Drawing;
using System.Windows.Forms;

using Ixvivex.Core.Runtime;
using Ixvivex.UI.Dialogs;

namespace Ixvivex.UI.Workbench.Internal.Dialogs.DialogControls
{
	/// <summary>
	/// Content of the message dialogs: the style image on the left and the message text beside it.
	/// </summary>
	public class MessageDialogContent : UserControl, IDialogAware
	{
		private readonly PictureBox m_PictureBox = new PictureBox();
		private readonly TextBox m_MessageTextBox = new TextBox();

		public MessageDialogContent()
		{
			m_PictureBox.Dock = DockStyle.Left;
			m_PictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
			m_PictureBox.Width = 48;

			// A read-only text box lets the user select and copy long messages.
			m_MessageTextBox.Dock = DockStyle.Fill;
			m_MessageTextBox.Multiline = true;
			m_MessageTextBox.ReadOnly = true;
			m_MessageTextBox.BorderStyle = BorderStyle.None;
			m_MessageTextBox.ScrollBars = ScrollBars.Vertical;
			m_MessageTextBox.BackColor = SystemColors.Control;
			m_MessageTextBox.TabStop = false;

			Controls.Add(m_MessageTextBox);
			Controls.Add(m_PictureBox);
			m_MessageTextBox.SizeChanged += (s, e) => OnSizingUpdated();
			m_MessageTextBox.LocationChanged += (s, e) => OnSizingUpdated();
		}

		/// <summary>
		/// Raised when the size or the place of the message text changed.
		/// </summary>
		public event EventHandler SizingUpdated;

		/// <summary>
		/// The left offset of the message text within this control.
		/// </summary>
		public int TextLeft
		{
			get { return m_MessageTextBox.Left; }
		}

		private void OnSizingUpdated()
		{
			EventHandler handler = SizingUpdated;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The image shown left of the message; null hides it.
		/// </summary>
		public Image Image
		{
			get { return m_PictureBox.Image; }
			set
			{
				m_PictureBox.Image = value;
				m_PictureBox.Visible = value != null;
			}
		}

		/// <summary>
		/// The message text.
		/// </summary>
		public string MessageText
		{
			get { return m_MessageTextBox.Text; }
			set { m_MessageTextBox.Text = value; }
		}

		#region IDialogAware Members

		private IDialog m_OwningDialog;

		public IDialog OwningDialog
		{
			get { return m_OwningDialog; }
		}

		public void Configure(IDialog owningDialog)
		{
			if (m_OwningDialog != null)
			{
				throw new WriteOnceViolatedException();
			}
			m_OwningDialog = owningDialog;
		}

		public object Control
		{
			get { return this; }
		}

		#endregion
	}
}
