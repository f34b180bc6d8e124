using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.Dialogs;

namespace Ixvivex.UI.Workbench.Internal.Dialogs
{
	/// <summary>
	/// Provides a file open dialog to the user.
	/// </summary>
	/// <remarks>
	/// This class is not intended to be implemented outside the Object Builder repository.
	/// </remarks>
	[DelayInitializePart]
	internal sealed class OpenFileDialogAdapter : IOpenFileDialog, IDisposable
	{
		/// <summary>
		/// Owned by this adapter and released in Dispose.
		/// </summary>
		private readonly OpenFileDialog m_FileDialog;
		private Icon m_Icon ;
		private string m_Context ;
		private string m_Title ;
		private DialogStartPosition m_StartPosition ;
		private Boolean m_AutomaticCloseOnButtonClick = true;
		private readonly string m_Id = Guid.NewGuid().ToString();


		/// <summary>
		/// Initializes a new instance of the <see cref="OpenFileDialogAdapter"/> class.
		/// </summary>
		public OpenFileDialogAdapter()
		{
			m_FileDialog = new OpenFileDialog();
			// Lets the filter and the default extension work with multi-part extensions such as
			// .tar.gz.
			m_FileDialog.SupportMultiDottedExtensions = true;
		}

		#region IOpenFileDialog Members

		bool IOpenFileDialog.Multiselect
		{
			get
			{
				return m_FileDialog.Multiselect;
			}
			set
			{
				m_FileDialog.Multiselect = value;
			}
		}

		#endregion

		#region IFileDialog Members

		string IFileDialog.DefaultExtension
		{
			get
			{
				return m_FileDialog.DefaultExt;
			}
			set
			{
				m_FileDialog.DefaultExt = value;
			}
		}

		string IFileDialog.FileName
		{
			get
			{
				// An empty string, not null, while nothing has been chosen.
				return m_FileDialog.FileName;
			}
			set
			{
				m_FileDialog.FileName = value;
			}
		}

		string[] IFileDialog.FileNames
		{
			get
			{
				// With Multiselect off, this holds at most the one chosen file.
				return m_FileDialog.FileNames;
			}
		}

		string IFileDialog.Filter
		{
			get
			{
				return m_FileDialog.Filter;
			}
			set
			{
				// Expects pairs in the form "Text|*.txt|All|*.*". A malformed string throws
				// ArgumentException.
				m_FileDialog.Filter = value;
			}
		}

		int IFileDialog.FilterIndex
		{
			get
			{
				return m_FileDialog.FilterIndex;
			}
			set
			{
				// One-based: 1 selects the first description and pattern pair of Filter.
				m_FileDialog.FilterIndex = value;
			}
		}

		string IFileDialog.InitialDirectory
		{
			get
			{
				return m_FileDialog.InitialDirectory;
			}
			set
			{
				m_FileDialog.InitialDirectory = value;
			}
		}

		#endregion

		/// <summary>
		/// Calls the destructor of this instance.
		/// </summary>
		void IDisposable.Dispose()
		{
			m_FileDialog.Dispose();
		}

		#region IDialog Members

		/// <summary>
		/// Shows the dialog as modal dialog using the <see cref="DecisionRequestResult"/> to determine the result of user interaction.
		/// </summary>
		/// <returns>The decision requested from the user.</returns>
		public DecisionRequestResult ShowModal()
		{
			DialogResult result = m_FileDialog.ShowDialog();
			return DialogResultConverter.ConvertToResult(result);
		}

		/// <summary>
		/// Shows the dialog as modal dialog using the <see cref="DecisionRequestResult"/> to determine the result of user interaction.
		/// </summary>
		/// <param name="owner">The parent of the dialog.</param>
		/// <returns>The decision requested from the user.</returns>
		public DecisionRequestResult ShowModal(object owner)
		{
			// The owner must implement IWin32Window, or this cast throws InvalidCastException.
			DialogResult result = m_FileDialog.ShowDialog((IWin32Window)owner);
			return DialogResultConverter.ConvertToResult(result);
		}

		/// <summary>
		/// Closes the dialog.
		/// </summary>
		public void Close()
		{
			throw new NotImplementedException();
		}

		#endregion

		#region IDialogInitialize Members

		/// <summary>
		/// Sets the icon of the dialog.
		/// </summary>
		/// <value>The icon.</value>
		public Icon Icon
		{
			set
			{
				m_Icon = value ;
			}
		}

		/// <summary>
		/// The name (id) of the runtime part (type or instance).
		/// </summary>
		string IIdentifiable<String>.Id
		{
			get
			{
				// The GUID is created once per instance, so every read of the id matches.
				return m_Id;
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
				return m_Context ;
			}
			set
			{
				m_Context = value ;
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
				return m_Title ;
			}
			set
			{
				m_Title = value ;
				m_FileDialog.Title = value;
			}
		}

		#endregion

		#region IDialogWithStartPosition Members

		/// <summary>
		/// Sets the position of the dialog on the screen
		/// </summary>
		/// <value>The position of the dialog on the screen.</value>
		public DialogStartPosition StartPosition
		{
			set
			{
				m_StartPosition = value;
			}
		}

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



	}
}
