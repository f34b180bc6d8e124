/*
 * Abstract database command that creates a new store and, on success, records it in the
 * recent-files list. Execute opens an operation progress keyed by CommandId and calls
 * CreateNewDatabase. When that succeeds, it builds a RecentFileEntry from the store's name and
 * location with a start-page command and its argument dictionary. A CommandExecutionException
 * becomes a fatal failure result, while other exceptions propagate. The progress is closed in
 * every outcome.
 */
using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Preference;
using Ixvivex.Core.Runtime.Progress;
using Ixvivex.DomainModel;
using Ixvivex.Persistence;
using Ixvivex.Persistence.UI.Commands;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.Internal.Resources;
using Ixvivex.UI.UA.CheatSheet;

namespace Ixvivex.UI.Internal.UA.CheatSheet.Commands
{
	[ExecutableDescription(typeof(Messages), "PersistingSimpleNewNHibernateStoreCommandDescription1")]
	internal abstract class PersistingSimpleNewNHibernateStoreCommand :
		DatabaseCommandBase, IExecutable
	{

		readonly IRecentFilesService m_RecentFilesService;

		protected PersistingSimpleNewNHibernateStoreCommand(IPersistenceService persistenceService,
													  IPreferenceService preferenceService,
													  ICommandService commandService,
													  IDialogFactory dialogFactory,
													  ILabelDecoratorService labelDecoratorService,
													  IObjectBuilderService objectBuilderService,
													  IProgressService progressService,
													  IProduct product,
													  ILogProvider logProvider,
													  IRecentFilesService recentFilesService)
			: base(persistenceService, preferenceService, commandService, dialogFactory, labelDecoratorService, objectBuilderService, progressService, product, logProvider)
		{
			m_RecentFilesService = recentFilesService;
		}

		/// <summary>
		/// Also used as the key of the operation progress opened in Execute.
		/// </summary>
		protected override string CommandId
		{
			get
			{
				return "Ixvivex.UI.Internal.UA.CheatSheet.commands.persistingSimpleNewNHibernateStore";
			}
		}

		public IExecutionResult Execute(IExecutionArguments arguments)
		{
			IOperationProgress operationProgress = ProgressService.CreateOperationProgress(this.CommandId);
			try
			{
				StoreDetails storeDetails;
				IDomainModelStore store;
				IExecutionResult result = CreateNewDatabase(arguments, operationProgress, out storeDetails, out store);
				if (result.Succeeded) {
					IDictionary<string, string> arguments4 = new Dictionary<string, string>();
						arguments4.Add("filename", storeDetails.Name);
						arguments4.Add("location", storeDetails.Location);
						// Invariant culture keeps the stored timestamp text independent of the
						// user's locale.
						arguments4.Add("lastAccessed", DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
						arguments4.Add("command", "command://starterKits.DynamicStartPage.showFileInfoCommand");

						// The same command string is passed both as the entry's command and inside
						// its argument dictionary.
						IRecentFileEntry entry = new RecentFileEntry(
							storeDetails.Name,
							storeDetails.Location,
							"command://starterKits.DynamicStartPage.showFileInfoCommand", arguments4);

					// Reached only when creation succeeded; failed results skip the recent-files
					// list.
					m_RecentFilesService.Add(entry);


				}

				// The creation result is returned as is, whether it succeeded or failed.
				return result;
			}
			catch (CommandExecutionException commandException)
			{
				return ExecutionResult.CreateFatalFailure("Could not create new database.", commandException);
			}
			finally
			{
				// Runs on success, on a returned failure and on any exception, so the progress
				// never stays open.
				operationProgress.Close();
			}
		}

	}
}
