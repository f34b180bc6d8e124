/*
 * Provides the shared steps for commands that create or open a database file. A file is chosen
 * through a save dialog or the "databaseFileName" argument, the stores the subclass reports as
 * open are closed, an overwritten file is deleted and a new SQLite store is registered with the
 * persistence service. CreateNewDatabase drives this sequence, reports it through the caller's
 * progress object and returns a success, failure or cancelled-and-aborted composite result. Store
 * creation depends on the Settings dictionary, which the argument-based TryGetFileName fills from
 * the store providers before CreateOrOpenStore reads the SQLite entry. The last folder used is
 * kept in the persistence UI preferences and offered as the dialog's starting folder.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Preference;
using Ixvivex.Core.Utilities;
using Ixvivex.DomainModel;
using Ixvivex.Persistence.Internal;
using Ixvivex.Persistence.UI.Properties;
using Ixvivex.UI.Dialogs;

namespace Ixvivex.Persistence.UI.Commands
{
	public abstract partial class DatabaseCommandBase
	{
		#region Fields

		/// <summary>
		/// Key looked up in Settings and compared to provider names; CreateOrOpenStore uses only
		/// the entry stored under this key.
		/// </summary>
		private const string SqliteStoreName = "SQLite";

		/// <summary>
		/// Handles the close confirmation and the closing of open stores for this class.
		/// </summary>
		private readonly DatabaseAccessHelper m_DatabaseAccessHelper;
		private readonly IPersistenceService m_PersistenceService;
		private readonly IProgressService m_ProgressService;
		private readonly ILabelDecoratorService m_LabelDecoratorService;
		private readonly IObjectBuilderService m_ObjectBuilderService;
		private readonly IPreferenceService m_PreferenceService;
		private readonly ICommandService m_CommandService;
		private readonly IDialogFactory m_DialogFactory;
		private readonly IProduct m_Product;
		private readonly ILogProvider m_LogProvider;

		/// <summary>
		/// Connection string helpers keyed by each store provider's name from the label decorator
		/// service; created lazily and refilled by GetStoreLocation.
		/// </summary>
		private IDictionary<string, IConnectionStringHelper> m_Settings;
		/// <summary>
		/// Cached by the Log property on first use.
		/// </summary>
		private ILog m_Log;

		#endregion

		#region Constructors

		/// <summary>
		/// Every service is required; a null one throws ArgumentNullException naming that parameter
		/// before any field is assigned.
		/// </summary>
		protected DatabaseCommandBase(IPersistenceService persistenceService, IPreferenceService preferenceService, ICommandService commandService, IDialogFactory dialogFactory, ILabelDecoratorService labelDecoratorService, IObjectBuilderService objectBuilderService,
			IProgressService progressService, IProduct product, ILogProvider logProvider)
		{
			if (persistenceService == null)
			{
				throw new ArgumentNullException("persistenceService");
			}

			if (preferenceService == null)
			{
				throw new ArgumentNullException("preferenceService");
			}

			if (commandService == null)
			{
				throw new ArgumentNullException("commandService");
			}

			if (dialogFactory == null)
			{
				throw new ArgumentNullException("dialogFactory");
			}

			if (labelDecoratorService == null)
			{
				throw new ArgumentNullException("labelDecoratorService");
			}

			if (objectBuilderService == null)
			{
				throw new ArgumentNullException("objectBuilderService");
			}

			if (progressService == null)
			{
				throw new ArgumentNullException("progressService");
			}

			if (product == null)
			{
				throw new ArgumentNullException("product");
			}

			if (logProvider == null)
			{
				throw new ArgumentNullException("logProvider");
			}

			m_PersistenceService = persistenceService;
			m_PreferenceService = preferenceService;
			m_CommandService = commandService;
			m_DialogFactory = dialogFactory;
			m_LabelDecoratorService = labelDecoratorService;
			m_ObjectBuilderService = objectBuilderService;
			m_ProgressService = progressService;
			m_LogProvider = logProvider;
			m_Product = product;

			// Built only after the fields are set, so it shares the same persistence, dialog and
			// command services.
			m_DatabaseAccessHelper = new DatabaseAccessHelper(m_PersistenceService, m_DialogFactory, m_CommandService);
		}

		#endregion

		#region Properties

		protected IPersistenceService PersistenceService
		{
			get { return m_PersistenceService; }
		}

		protected IProgressService ProgressService
		{
			get { return m_ProgressService; }
		}

		protected ICommandService CommandService
		{
			get { return m_CommandService; }
		}

		protected IDialogFactory DialogFactory
		{
			get { return m_DialogFactory; }
		}

		protected IProduct Product
		{
			get { return m_Product; }
		}
		private ILabelDecoratorService LabelDecoratorService
		{
			get { return m_LabelDecoratorService; }
		}

		private IObjectBuilderService ObjectBuilderService
		{
			get { return m_ObjectBuilderService; }
		}

		private DatabaseAccessHelper DatabaseAccessHelper
		{
			get { return m_DatabaseAccessHelper; }
		}

		private IDictionary<string, IConnectionStringHelper> Settings
		{
			// Creates the dictionary on first access so it is never null, even before
			// GetStoreLocation has run.
			get { return m_Settings ?? (m_Settings = new Dictionary<string, IConnectionStringHelper>()); }
		}
		/// <summary>
		/// Passed to the helper when existing stores are closed; subclasses may override it to use
		/// a different command identifier.
		/// </summary>
		protected virtual string CloseStoreCommandId
		{
			get { return "ixvivex.persistence.ui.commands.closeStore"; }
		}
		protected ILog Log
		{
			get
			{
				// The logger is requested for the runtime type, so each subclass logs under its
				// own type.
				if (m_Log == null)
				{
					m_Log = m_LogProvider.GetLogger(GetType());
				}

				return m_Log;
			}
		}

		/// <summary>
		/// Passed to every dialog this class creates.
		/// </summary>
		protected abstract string CommandId { get; }

		#endregion

		#region Methods

		/// <summary>
		/// Shows the save dialog until the user cancels or picks a file that is neither locked nor
		/// rejected by ValidateFile. Ok with an accepted file returns true with its name;
		/// cancelling leaves success true, so the loop ends and the method returns false with a
		/// null name. deleteDb is true only when the chosen file already exists, so the caller
		/// removes it before creating the new store.
		/// </summary>
		internal bool TryGetFileName(out string filename, out bool deleteDb)
		{
			var lockChecker = new LockFileHelper();
			bool success;
			bool result = false;
			deleteDb = false;
			filename = null;
			var saveFileDialog = CreateFileDialog<ISaveFileDialog>("ixvivex.ui.workbench.internal.dialogs.saveFileDialog", CommandId,
				 string.Format(Resources.Messages.CreateNewDatabaseTitle, PersistenceConfigurableSettings.GetDatabaseSynonymForGui));
			saveFileDialog.InitialDirectory = GetValidPath();

			do
			{
				success = true;
				if (saveFileDialog.ShowModal() == DecisionRequestResult.Ok)
				{
					// A locked file shows a notice and re-opens the dialog instead of returning.
					if (lockChecker.IsFileLocked(saveFileDialog.FileName))
					{
						ShowStoreIsLockedDialog(saveFileDialog.FileName);
						success = false;
						continue;
					}
					if (!ValidateFile(saveFileDialog.FileName))
					{
						success = false;
						continue;
					}
					// An existing file will be replaced, so it is flagged for deletion and its
					// folder is remembered for the next dialog.
					if (System.IO.File.Exists(saveFileDialog.FileName))
					{
						deleteDb = true;
						StorePathInPreferences(new FileInfo(saveFileDialog.FileName).DirectoryName);
					}
					filename = saveFileDialog.FileName;
					result = true;
				}
			} while (!success);
			return result;
		}

		/// <summary>
		/// The GUI database synonym fills both the caption and the message; the message also names
		/// the locked file.
		/// </summary>
		protected void ShowStoreIsLockedDialog(string databaseName)
		{
			string caption = string.Format(Resources.Messages.ShowStoreIsLockedDialogCaption, PersistenceConfigurableSettings.GetDatabaseSynonymForGui);
			string message = string.Format(Resources.Messages.ShowStoreIsLockedDialogMessage, databaseName, Environment.NewLine, PersistenceConfigurableSettings.GetDatabaseSynonymForGui);
			NotifyUser(message, caption);
		}

		protected bool ConfirmCloseDatabase() => DatabaseAccessHelper.ConfirmCloseDatabase();

		protected void NotifyUnreadableFile(string fileName) => NotifyUser(string.Format(Resources.Messages.NotifyUnreadableFileWithFileName, fileName));

		protected void NotifyInvalidFile() => NotifyUser(string.Format(Resources.Messages.NotifyInvalidFile, PersistenceConfigurableSettings.GetDatabaseSynonymForGui));

		protected abstract bool ValidateFile(string fileName);

		/// <summary>
		/// Closes exactly the stores the subclass lists in GetDatabasesToBeClosedFirst, using
		/// CloseStoreCommandId.
		/// </summary>
		protected void CloseExistingDatabases(IExecutionArguments arguments) => DatabaseAccessHelper.CloseExistingDatabases(arguments, GetDatabasesToBeClosedFirst(), CloseStoreCommandId);

		/// <summary>
		/// Widens progress.Maximum by one for each step it will perform. Unless forceCloseDatabase
		/// is true, an open database must first be confirmed for closing, and declining returns a
		/// cancelled-and-aborted composite. With forceCloseDatabase true the prompt is skipped and
		/// the stores are closed further down without asking. Example: nothing open and an existing
		/// file chosen adds 2 to Maximum, one for deleting and one for creating.
		/// </summary>
		protected IExecutionResult CreateNewDatabase(IExecutionArguments arguments, Core.Runtime.Progress.IOperationProgress progress, out StoreDetails storeDetails, out IDomainModelStore store)
		{
			// initialize so we get rid of the warning
			storeDetails = new StoreDetails();
			// store stays null on every early return; only the success path assigns it.
			store = null;
			bool forceClose;
			if (!Parameter.TryFindValueForParameter(arguments.Parameters, "forceCloseDatabase", out forceClose) || !forceClose)
			{
				if (IsDatabaseOpen())
				{
					if (ConfirmCloseDatabase())
					{
						progress.Maximum += 1;
						progress.Increment(0, string.Format(Resources.Messages.CreateNewDatabaseClose, PersistenceConfigurableSettings.GetDatabaseSynonymForGui));
						CloseExistingDatabases(arguments);
						progress.Increment(1);
					}
					else
					{
						return ExecutionResult.CreateComposite(Resources.Messages.CreateNewDatabaseCompositeDatabaseOpen, ExecutionResult.CreateCanceledByUser(),
							ExecutionResult.CreateAborted(Resources.Messages.CreateNewDatabaseAbortedDatabaseOpen));
					}
				}
			}
			bool deleteFile;
			string filename;
			// A databaseFileName argument bypasses the dialog and never marks a file for deletion.
			if (!TryGetFileName(arguments, out filename, out deleteFile))
			{
				return ExecutionResult.CreateComposite(Resources.Messages.CreateNewDatabaseCompositeNoFileName, ExecutionResult.CreateCanceledByUser(),
					ExecutionResult.CreateAborted(Resources.Messages.CreateNewDatabaseAbortedNoFileName));
			}

			// One unit for creating the store, plus one for closing if stores are still open and
			// one for deleting a replaced file.
			progress.Maximum += 1;
			if (IsDatabaseOpen())
			{
				progress.Maximum += 1;
			}
			if (deleteFile)
			{
				progress.Maximum += 1;
			}
			var databaseSynonym = PersistenceConfigurableSettings.GetDatabaseSynonymForGui;
			// A title set by the caller is kept.
			if (string.IsNullOrEmpty(progress.Title))
			{
				progress.Title = string.Format(Resources.Messages.CreateNewDatabase, databaseSynonym);
			}
			// Covers the case where forceCloseDatabase skipped the confirmation above and the
			// stores are still open.
			if (IsDatabaseOpen())
			{
				progress.Increment(0, string.Format(Resources.Messages.CreateNewDatabaseClose, databaseSynonym));
				CloseExistingDatabases(arguments);
				progress.Increment(1);
			}

			if (deleteFile)
			{
				progress.Increment(0, string.Format(Resources.Messages.CreateNewDatabaseDeleteOld, databaseSynonym));
				// An IOException while deleting is logged and returned as a failure, and no store
				// is created.
				try
				{
					System.IO.File.Delete(filename);
				}
				catch (IOException ex)
				{
					Log.Error(string.Format(Resources.Messages.CreateNewDatabaseDeleteOldFailed, databaseSynonym), ex);
					return ExecutionResult.CreateFailure(string.Format(Resources.Messages.CreateNewDatabaseDeleteOldFailed, databaseSynonym), Resources.Messages.CreateNewDatabaseDeleteOldCheckIfInUse);
				}
				progress.Increment(1);
			}
			progress.Increment(0, string.Format(Resources.Messages.CreateNewDatabase, databaseSynonym));
			// The store name is derived from the file name; the kind is always "Project".
			storeDetails = CreateStoreDetails(filename, "Project");
			// Hook for subclasses, called with the details before the store is created; it does
			// nothing here.
			OptionallyInitStoreFromTemplate(storeDetails);
			store = CreateOrOpenStore(storeDetails.Name, storeDetails.Description, storeDetails.Location);
			progress.Increment(1, Resources.Messages.CreateNewDatabaseUpdate);
			progress.Increment(0, Resources.Messages.CreateNewDatabaseFinished);
			return ExecutionResult.CreateSuccess();
		}
		/// <summary>
		/// True when the subclass reports at least one store to close.
		/// </summary>
		protected bool IsDatabaseOpen() => GetDatabasesToBeClosedFirst().Any();

		protected abstract IEnumerable<IDomainModelStore> GetDatabasesToBeClosedFirst();

		/// <summary>
		/// Saves the folder to the persistence UI preferences at once, so GetValidPath offers it to
		/// the next dialog.
		/// </summary>
		protected virtual void StorePathInPreferences(string path)
		{
			IPreferenceStore store = m_PreferenceService.GetStore("ixvivex.persistence.ui.preferences");
			Ixvivex.Persistence.UI.Properties.Settings settings = (Ixvivex.Persistence.UI.Properties.Settings) store.GetInnerPreferences();
			settings.InitialPath = path;
			store.Save();
		}

		/// <summary>
		/// Returns the remembered folder only if it is set and still exists; otherwise falls back
		/// to the application's document path.
		/// </summary>
		protected string GetValidPath()
		{
			IPreferenceStore store = m_PreferenceService.GetStore("ixvivex.persistence.ui.preferences");
			Ixvivex.Persistence.UI.Properties.Settings settings = (Ixvivex.Persistence.UI.Properties.Settings) store.GetInnerPreferences();
			if (!string.IsNullOrEmpty(settings.InitialPath) && System.IO.Directory.Exists(settings.InitialPath))
			{
				return settings.InitialPath;
			}
			return Utils.ApplicationDocumentPath();
		}

		protected virtual void OptionallyInitStoreFromTemplate(StoreDetails storeDetails)
		{
		}
		/// <summary>
		/// Takes the text after the last directory separator and removes the default extension text
		/// from it, e.g. "C:\data\plant.db" with an extension of ".db" gives "plant". With no
		/// separator, LastIndexOf returns -1 and the whole string is used.
		/// </summary>
		private static string CreateStoreName(string location)
		{
			int index = location.LastIndexOf(Path.DirectorySeparatorChar);
			string databaseFileExtension = PersistenceConfigurableSettings.GetDefaultDatabaseFileExtension;
			return location.Substring(index + 1).Replace(databaseFileExtension, string.Empty);
		}
		private static StoreDetails CreateStoreDetails(string storeLocation, string databaseKind)
		{
			return new StoreDetails
			{
				Name = CreateStoreName(storeLocation),
				Description = string.Empty,
				Location = storeLocation,
				DatabaseKind = databaseKind
			};
		}

		/// <summary>
		/// Uses a generic caption built from the database synonym.
		/// </summary>
		private void NotifyUser(string message)
		{
			NotifyUser(message, string.Format(Resources.Messages.NotifyUser, PersistenceConfigurableSettings.GetDatabaseSynonymForGui));
		}

		/// <summary>
		/// Modal error dialog with only an OK button; returns once the user closes it.
		/// </summary>
		private void NotifyUser(string message, string caption)
		{
			var messageBox = m_DialogFactory.CreateDialog<IMessageDialog>("ixvivex.ui.workbench.internal.dialogs.messageDialog", CommandId);
			messageBox.Title = caption;
			messageBox.MessageText = message;
			messageBox.Buttons = new[] { ButtonType.OK };
			messageBox.Style = MessageDialogStyle.Error;
			messageBox.ShowModal();
		}

		/// <summary>
		/// GetStoreLocation is called for its side effect: it fills Settings, which
		/// CreateOrOpenStore later indexes by the SQLite key. A databaseFileName argument is used
		/// directly with deleteDb false; otherwise the save dialog decides.
		/// </summary>
		private bool TryGetFileName(IExecutionArguments arguments, out string filename, out bool deleteDb)
		{
			GetStoreLocation();
			if (Parameter.TryFindValueForParameter(arguments.Parameters, "databaseFileName", out filename))
			{
				deleteDb = false;
				return true;
			}

			return TryGetFileName(out filename, out deleteDb);
		}

		/// <summary>
		/// Builds a transient connection-string helper for each store provider, overwriting earlier
		/// entries with the same name, and returns the SQLite data source. DataSource is read
		/// through reflection because the builder is typed only as DbConnectionStringBuilder; a
		/// missing SQLite entry makes the dictionary indexer throw KeyNotFoundException.
		/// </summary>
		private string GetStoreLocation()
		{
			foreach (INHibernateStoreProvider storeProvider in PersistenceService.StoreProviders)
			{
				var key = LabelDecoratorService.GetName(storeProvider);
				Settings[key] = ObjectBuilderService.BuildTransient<IConnectionStringHelper>(storeProvider.ConnectionStringHelper);
			}

			DbConnectionStringBuilder connectionStringBuilder = Settings[SqliteStoreName].ConnectionStringBuilder;
			return (string)connectionStringBuilder.GetType().GetProperty("DataSource").GetValue(connectionStringBuilder, null);
		}

		/// <summary>
		/// Points the SQLite connection at the normalized location, then registers a new store
		/// configuration and returns the added store. The configuration gets a fresh GUID in "N"
		/// form (32 hex digits, no hyphens), the id of the provider named "SQLite", the tag
		/// "default", and "Database" as its name when none was derived. If TryAddStore fails, an
		/// InvalidOperationException is thrown.
		/// </summary>
		private IDomainModelStore CreateOrOpenStore(string name, string description, string location)
		{
			location = DatabaseFileNameNormalizer.ForNetworkPath(location);

			DbConnectionStringBuilder connectionStringBuilder = Settings[SqliteStoreName].ConnectionStringBuilder;
			// Written through reflection for the same reason it is read in GetStoreLocation; the
			// connection string copied below comes from the same helper entry.
			connectionStringBuilder.GetType().GetProperty("DataSource").SetValue(connectionStringBuilder, location, null);
			if (Settings.ContainsKey(SqliteStoreName))
			{
				var storeConfiguration = new NHibernateStoreConfiguration(Guid.NewGuid().ToString("N"));
				foreach (INHibernateStoreProvider storeProvider in PersistenceService.StoreProviders)
				{
					if (storeProvider.Name == SqliteStoreName)
					{
						storeConfiguration.StoreProvider = storeProvider.Id;
						break;
					}
				}
				storeConfiguration.ConnectionString = Settings[SqliteStoreName].ConnectionString;
				storeConfiguration.Tag = "default";
				if (string.IsNullOrEmpty(name))
				{
					name = "Database";
				}

				storeConfiguration.Name = name;
				storeConfiguration.Description = description;

				if (PersistenceService.TryAddStore(storeConfiguration, out var storeNow, out var storeLocation))
				{
					return storeNow;
				}
			}

			throw new InvalidOperationException("The provided store type hasn't been configured.");
		}
		#endregion
	}
}
