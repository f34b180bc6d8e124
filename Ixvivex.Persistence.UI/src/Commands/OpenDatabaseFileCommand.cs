/*
 * Implements the open-database command: it asks before closing any open stores, lets the user pick
 * an existing file, then closes the old stores and registers the chosen file with the persistence
 * service. Execute drives a progress object sized to the steps it will take and closes it on every
 * exit. The dialog loop and OpenDatabase turn locked, invalid, missing, read-only or unsupported
 * files into notices or failure results. The store configuration comes from the injected
 * ICreateNHibernateStoreConfiguration, and subclasses can adjust the chosen path through
 * ProcessFileNameBeforeOpen.
 */
using System;
using System.IO;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.IO;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Preference;
using Ixvivex.Core.Runtime.Progress;
using Ixvivex.Persistence.Internal;
using Ixvivex.UI.Dialogs;

namespace Ixvivex.Persistence.UI.Commands
{
	public abstract class OpenDatabaseFileCommand : DatabaseCommandBase, IExecutable
	{
		#region Fields

		private readonly ICreateNHibernateStoreConfiguration m_CreateNHibernateStoreConfiguration;

		#endregion

		#region Methods
		protected OpenDatabaseFileCommand (IPersistenceService persistenceService, IPreferenceService preferenceService, ICommandService commandService, IDialogFactory dialogFactory, ILabelDecoratorService labelDecoratorService, IObjectBuilderService objectBuilderService,
			IProgressService progressService, IProduct product, ILogProvider logProvider, ICreateNHibernateStoreConfiguration createNHibernateStoreConfiguration)
			: base(persistenceService, preferenceService, commandService, dialogFactory, labelDecoratorService, objectBuilderService, progressService, product, logProvider)
		{
			// Required in addition to the base services; null throws ArgumentNullException.
			if (createNHibernateStoreConfiguration == null)
			{
				throw new ArgumentNullException("createNHibernateStoreConfiguration");
			}
			m_CreateNHibernateStoreConfiguration = createNHibernateStoreConfiguration;
		}

		#endregion

		protected override string CommandId
		{
			get { return "ixvivex.persistence.ui.commands.openDatabaseFile"; }
		}


		#region IExecutable Members
		/// <summary>
		/// Returns cancelled when the user declines to close or cancels the dialog, a failure when
		/// opening fails, and success carrying the file name otherwise. A forceCloseDatabase
		/// argument of true skips the confirmation, while false or a missing argument asks the
		/// user.
		/// </summary>
		public virtual IExecutionResult Execute(IExecutionArguments arguments)
		{
			bool hasOpenDatabase = IsDatabaseOpen();
			bool isAFileSelected = false;
			bool closeExisting = true;

			if (hasOpenDatabase)
			{
				bool forceCloseDb;
				if (Parameter.TryFindValueForParameter(arguments.Parameters, "forceCloseDatabase", out forceCloseDb))
				{
					if (!forceCloseDb)
					{
						closeExisting = ConfirmCloseDatabase();
					}
				}
				else
				{
					closeExisting = ConfirmCloseDatabase();
				}
			}

			string databaseFileName = string.Empty;

			if (closeExisting)
			{
				var databaseSynonym = PersistenceConfigurableSettings.GetDatabaseSynonymForGui;
				var operationProgress = ProgressService.CreateOperationProgress("ixvivex.persistence.ui.commands.openDatabaseFile", new OperationProgressSettings());
				operationProgress.Title = string.Format(Resources.Messages.OpenDatabase, databaseSynonym);
				// Steps total 3 with no open stores (2 for opening, 1 for updating) and 4 with
				// open stores, adding 1 for closing.
				operationProgress.Maximum += hasOpenDatabase ? 4 : 3;

				try
				{
					// The file is chosen before anything is closed, so cancelling the dialog
					// leaves the current stores open.
					isAFileSelected = TryGetFileName(arguments, out databaseFileName);

					if (isAFileSelected)
					{
						if (hasOpenDatabase)
						{
							operationProgress.Increment(1, string.Format(Resources.Messages.OpenDatabaseCloseCurrent, databaseSynonym));
							CloseExistingDatabases(arguments);
						}

						operationProgress.Increment(2, string.Format(Resources.Messages.ProgressOpenDatabase, databaseSynonym));

						try
						{
							INHibernateStore store;
							if (OpenDatabase(databaseFileName, out store))
							{
								operationProgress.Increment(1, Resources.Messages.OpenDatabaseUpdate);
							}
							else
							{
								// OpenDatabase shows a notice for most rejected files; a store
								// that the persistence service refuses to add reaches here without
								// one.
								return ExecutionResult.CreateFailure(string.Format(Resources.Messages.OpenDatabaseFailed, databaseFileName));
							}
						}
						catch (FileNotFoundException ex)
						{
							return ExecutionResult.CreateFailure(string.Format(Resources.Messages.OpenDatabaseFileDoesNotExist, databaseFileName), ex);
						}
						catch (FileLockException ex)
						{
							return ExecutionResult.CreateFailure(string.Format(Resources.Messages.OpenDatabaseFileMayBeInUse, databaseFileName), ex);
						}
					}
				}
				finally
				{
					// Runs on every exit, including the early failure returns.
					operationProgress.Close();
				}
			}

			if (!isAFileSelected)
			{
				return ExecutionResult.CreateCanceledByUser();
			}
			return ExecutionResult.CreateSuccess(databaseFileName);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Wraps TryAddStore and discards the returned location.
		/// </summary>
		private bool Add(NHibernateStoreConfiguration storeConfiguration, out INHibernateStore store)
		{
			string storeLocation;
			store = null;
			return PersistenceService.TryAddStore(storeConfiguration, out store, out storeLocation);
		}

		/// <summary>
		/// Repeats the open dialog until the user cancels or picks a file that is neither locked
		/// nor rejected by ValidateFile; each accepted pick saves its folder as the next starting
		/// directory. filename is reset before each showing, so cancelling returns false with an
		/// empty name.
		/// </summary>
		protected virtual bool TryGetFileName(IExecutionArguments argument, out string filename)
		{
			bool success;
			var lockChecker = new LockFileHelper();
			var openFileDialog = CreateFileDialog<IOpenFileDialog>("ixvivex.ui.workbench.internal.dialogs.openFileDialog", CommandId, string.Format(Resources.Messages.OpenDatabase, PersistenceConfigurableSettings.GetDatabaseSynonymForGui));
			openFileDialog.InitialDirectory = GetValidPath();
			do
			{
				success = true;
				filename = string.Empty;
				if (openFileDialog.ShowModal() == DecisionRequestResult.Ok)
				{
					// Lock and validation checks apply to the processed name, not to the raw
					// dialog value.
					filename = ProcessFileNameBeforeOpen(openFileDialog.FileName);
					if (lockChecker.IsFileLocked(filename))
					{
						success = false;
						ShowStoreIsLockedDialog(filename);
						continue;
					}
					if (!ValidateFile(filename))
					{
						success = false;
						continue;
					}
					StorePathInPreferences(new FileInfo(filename).DirectoryName);
				}
			} while (!success);

			return !string.IsNullOrEmpty(filename);
		}

		/// <summary>
		/// Returns the name unchanged here; an override can alter the selected path before it is
		/// checked and opened.
		/// </summary>
		protected virtual string ProcessFileNameBeforeOpen(string filename)
		{
			return filename;
		}
		/// <summary>
		/// Returns true only when the store was added. A path that FileInfo rejects, a read-only
		/// file or a NotSupportedException from the configuration factory produces a notice and
		/// false. A missing file throws FileNotFoundException, which Execute turns into a failure
		/// result.
		/// </summary>
		private bool OpenDatabase(string fileName, out INHibernateStore store)
		{
			FileInfo file;
			try
			{
				file = new FileInfo(fileName);
			}
			catch (Exception ex)
			{
				Log.ErrorFormat("Cannot open " + PersistenceConfigurableSettings.GetDatabaseSynonymForGui +".", ex);
				NotifyUnreadableFile(fileName);
				store = null;
				return false;
			}

			if (!file.Exists)
			{
				string message = "Cannot open " + PersistenceConfigurableSettings.GetDatabaseSynonymForGui +" " + fileName + ". It does not exist.";
				Log.ErrorFormat(message);
				throw new FileNotFoundException(message);
			}

			if (file.IsReadOnly)
			{
				Log.ErrorFormat("Cannot open " + PersistenceConfigurableSettings.GetDatabaseSynonymForGui +" " + fileName + ". The file is readonly.");
				NotifyUnreadableFile(fileName);
				store = null;
				return false;
			}

			try
			{
				// Opened with the kind "Project", the same kind the base class uses when creating
				// a database.
				return Add(m_CreateNHibernateStoreConfiguration.Create(fileName, "Project", false), out store);
			}
			catch (NotSupportedException)
			{
				Log.ErrorFormat("The file {0} is not supported. Only Firebird and SQLite database files are supported.", file.FullName);
				NotifyInvalidFile();
			}

			store = null;
			return false;
		}

		#endregion
	}
}
