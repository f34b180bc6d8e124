using System;
using System.Drawing;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.Dialogs;

namespace Ixvivex.UI.Workbench.Internal.Dialogs
{
	/// <summary>
	/// Provides a dialog for selecting a directory
	/// </summary>
	/// <remarks>
	/// This class is NOT intended to be implemented by third parties.
	/// </remarks>
	[DelayInitializePart]
	internal sealed class SelectDirectoryDialogAdapter : ISelectDirectoryDialog
	{
		/// <summary>
		/// Every member reads through the SelectDirectoryDialog property, so a dialog assigned
		/// later is the one used by later calls.
		/// </summary>
		private FolderBrowserDialog m_SelectDirectoryDialog;
		private string m_Context;
		private string m_Title;
		private DialogStartPosition m_StartPosition;
		private Boolean m_AutomaticCloseOnButtonClick = true;
		private Icon m_Icon;
		private readonly string m_Id = Guid.NewGuid().ToString();

		/// <summary>
		/// Gets or sets the select directory dialog.
		/// </summary>
		/// <value>The select directory dialog.</value>
		/// <remarks><para>Getting should be avoided whereever possible. The getter may be removed in later versions. This has to be done before we have sufficent regtests.</para></remarks>
		public FolderBrowserDialog SelectDirectoryDialog
		{
			get
			{
				return m_SelectDirectoryDialog;
			}
			set
			{
				// Assigning does not dispose the previous dialog. Dispose releases only the
				// instance held at that time.
				m_SelectDirectoryDialog = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SelectDirectoryDialogAdapter"/> class.
		/// </summary>
		public SelectDirectoryDialogAdapter()
		{
			SelectDirectoryDialog = new FolderBrowserDialog();
		}


		#region ISelectDirectoryDialog Members

		/// <summary>
		/// Shows the dialog as modal dialog using the <see cref="DecisionRequestResult"/> to determine the result of user interaction.
		/// </summary>
		/// <returns>The decision requested from the user.</returns>
		public DecisionRequestResult ShowModal()
		{
			DialogResult result = SelectDirectoryDialog.ShowDialog();
			return DialogResultConverter.ConvertToResult(result);
		}

		/// <summary>
		/// Shows the dialog as modal dialog using the <see cref="DecisionRequestResult"/> to determine the result of user interaction.
		/// </summary>
		/// <param name="owner">The owner window of the modal dialog.</param>
		/// <returns>The decision requested from the user.</returns>
		public DecisionRequestResult ShowModal(object owner)
		{
			// The owner must implement IWin32Window, or this cast throws InvalidCastException.
			DialogResult result = SelectDirectoryDialog.ShowDialog((IWin32Window)owner);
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
				// Unlike the file adapters, the title is not passed to the folder dialog, which
				// has no title property.
				m_Title = value;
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

		#region IDialogInitialize Members

		/// <summary>
		/// Sets the icon of the dialog.
		/// </summary>
		/// <value>The icon.</value>
		public Icon Icon
		{
			set
			{
				m_Icon = value;
			}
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

		#region IDialogWithDirectorySelection Members

		/// <summary>
		/// Gets or sets a value indicating whether the new folder button should shown or hidden.
		/// </summary>
		/// <value><c>true</c> if show new folder button; otherwise, <c>false</c>.</value>
		public bool ShowNewFolderButton
		{
			get
			{
				return SelectDirectoryDialog.ShowNewFolderButton;
			}
			set
			{
				SelectDirectoryDialog.ShowNewFolderButton = value;
			}
		}


		/// <summary>
		/// Gets or sets the selected path, by default the dialog opens the last selected.
		/// </summary>
		/// <value>The selected path.</value>
		public string SelectedPath
		{
			get
			{
				return SelectDirectoryDialog.SelectedPath;
			}
			set
			{
				// An existing path is preselected when the dialog opens. After OK, this holds the
				// chosen folder.
				SelectDirectoryDialog.SelectedPath = value;
			}
		}

		#endregion
		#region IDisposable Members

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			// Throws NullReferenceException if null was assigned through the setter.
			SelectDirectoryDialog.Dispose();
		}

		#endregion
	}
}
