using Ixvivex.UI.Dialogs;

namespace Ixvivex.Persistence.UI.Commands
{
	public abstract partial class DatabaseCommandBase
	{
		/// <summary>
		/// Creates the file dialog contributed under dialogId for the command and gives it the title
		/// and the database files' filter and extension.
		/// </summary>
		protected T CreateFileDialog<T>(string dialogId, string commandId, string title) where T : IFileDialog
		{
			var dialog = DialogFactory.CreateDialog<T>(dialogId, commandId);
			dialog.Title = title;
			dialog.Filter = PersistenceConfigurableSettings.GetDefaultDatabaseFileDialogFilter;
			dialog.DefaultExtension = PersistenceConfigurableSettings.GetDefaultDatabaseFileExtension;
			return dialog;
		}
	}
}
