using System;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.Dialogs;

namespace Ixvivex.UI.Workbench.Internal.Dialogs
{
	/// <summary>
	/// Provides a file save dialog to the user
	/// </summary>
	[DelayInitializePart]
	internal sealed class SaveFileDialogAdapter : ISaveFileDialog, IDisposable
	{
		private readonly SaveFileDialog m_FileDialog;
		private string m_Title;
		private readonly string m_Id = Guid.NewGuid().ToString();

		/// <summary>
		/// Initializes a new instance of the <see cref="SaveFileDialogAdapter"/> class.
		/// </summary>
		public SaveFileDialogAdapter()
		{
			// Lets the filter and the default extension work with multi-part extensions such as
			// .tar.gz.
			m_FileDialog = new SaveFileDialog { SupportMultiDottedExtensions = true };
		}

		#region ISaveFileDialog Members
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
				m_FileDialog.Filter = value;
			}
		}
		
		/// <summary>
		/// Writes the same underlying value as the public InitialDirectory property further down.
		/// </summary>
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

		int IFileDialog.FilterIndex
		{
			get
			{
				return m_FileDialog.FilterIndex;
			}
			set
			{
				m_FileDialog.FilterIndex = value;
			}
		}


		/// <summary>
		/// Gets or sets the initial directory.
		/// </summary>
		/// <value>The initial directory.</value>
		public string InitialDirectory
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

		/// <summary>
		/// Gets or sets a value indicating whether [overwrite prompt].
		/// </summary>
		/// <value><c>true</c> if [overwrite prompt]; otherwise, <c>false</c>.</value>
		public bool OverwritePrompt
		{
			get
			{
				return m_FileDialog.OverwritePrompt;
			}
			set
			{
				// When true, the system dialog asks before returning the name of an existing file.
				m_FileDialog.OverwritePrompt = value;
			}
		}

		#endregion

		/// <summary>
		/// Calls the destructor of this instance.
		/// </summary>
		void IDisposable.Dispose()
		{
			// Releases the native dialog owned by this adapter.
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

		#region IDialogWithContext Members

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
				// A null or empty title lets the system dialog show its default caption.
				m_FileDialog.Title = value;
			}
		}

        #endregion

        #region IDialogAware Members

        /// <summary>
        /// Gets the context.
        /// </summary>
        /// <value>The context.</value>
        public string Context
        {
            get;
            set;
        }

        #endregion

        #region IIdentifiable<String> Members

        string IIdentifiable<string>.Id
		{
			get
			{
				// The GUID is created once per instance, so every read of the id matches.
				return m_Id;
			}
		}

		#endregion
	}
}
