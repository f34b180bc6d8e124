/*
 * Uses the persistence service, dialog factory and command service to report whether any store is
 * open, to ask the user to confirm closing, and to close stores through a command. Closing looks
 * up the command once by id. Then, for each store, it copies the caller's execution arguments,
 * adds a store parameter and runs the command. A disabled command skips a store without error. A
 * failed run throws, and the stores after it are not visited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.DomainModel;
using Ixvivex.DomainModel.Projects;
using Ixvivex.UI.Dialogs;


namespace Ixvivex.Persistence.UI
{
	/// <summary>
	/// Various UI helper methods that work with the persistence service.
	/// </summary>
	public sealed class DatabaseAccessHelper
	{
		private readonly IPersistenceService m_PersistenceService;
		private readonly IDialogFactory m_DialogFactory;
		private readonly ICommandService m_CommandService;


		public DatabaseAccessHelper(IPersistenceService persistenceService, IDialogFactory dialogFactory, ICommandService commandService)
		{
			m_PersistenceService = persistenceService;
			m_DialogFactory = dialogFactory;
			m_CommandService = commandService;
		}

		/// <summary>
		/// Gets whether the database is currently open. 
		/// </summary>
		public bool IsDatabaseOpen
		{
			// True as soon as one store is registered; with zero stores no database counts as
			// open.
			get { return m_PersistenceService.Stores.Count > 0; }
		}

		/// <summary>
		/// Confirms with the user that they really want to close the database.
		/// </summary>
		public bool ConfirmCloseDatabase()
		{
			// The configured synonym fills the message twice, once as the noun and once through
			// its indefinite article, so the wording follows whatever term the settings supply.
			var messageText = String.Format(Resources.Messages.ConfirmCloseDatabaseMessage, 
				PersistenceConfigurableSettings.GetDatabaseSynonymForGui,
				Core.Utilities.StringUtils.GetIndefiniteArticle(PersistenceConfigurableSettings.GetDatabaseSynonymForGui, true));

			return DisplayCloseDatabaseConfirmationDialog(messageText);
		}

		private bool DisplayCloseDatabaseConfirmationDialog(string messageText)
		{
			var dialog = m_DialogFactory.CreateDialog<IMessageDialog>("ixvivex.ui.workbench.internal.dialogs.messageDialog", this.ToString());
			dialog.Title = String.Format(Resources.Messages.DisplayCloseDatabaseConfirmationDialogTitle, PersistenceConfigurableSettings.GetDatabaseSynonymForGui);
			dialog.MessageText = messageText;
			dialog.Buttons = new[] { ButtonType.Yes, ButtonType.No };
			// No is preselected, so accepting the default keeps the database open.
			dialog.SelectedButton = ButtonType.No;

			dialog.Style = MessageDialogStyle.Question;

			// Any result other than Yes counts as a refusal.
			return dialog.ShowModal() == DecisionRequestResult.Yes;
		}

		/// <summary>
		/// Closes the given open databases.
		/// </summary>
		public void CloseExistingDatabases(IExecutionArguments arguments, IEnumerable<IDomainModelStore> domainModelStoresToClose)
		{
			CloseExistingDatabases(arguments, domainModelStoresToClose, PersistenceUIConstants.CloseStoreCommandId);
		}

		/// <summary>
		/// Closes the given open databases.
		/// </summary>
		public void CloseExistingDatabases(IExecutionArguments arguments, IEnumerable<IDomainModelStore> domainModelStoresToClose, string closeStoreCommandId)
		{
			var closeStoreCommand = m_CommandService.GetCommand(closeStoreCommandId);
			foreach (var store in domainModelStoresToClose)
			{
				CloseStore(closeStoreCommand, arguments, store);
			}
		}

		private static void CloseStore(ICommand closeStoreCommand, IExecutionArguments arguments, IDomainModelStore store)
		{
			// The caller's parameters are copied into a new list, so adding the store parameter
			// leaves the original arguments unchanged.
			var parameters = new List<IParameter>(arguments.Parameters) { new Parameter("domainModelStore", store) };
			var cmdargs = new CommandExecutionArguments(arguments.SourceContext, arguments.ActiveContexts,  parameters.ToArray(), arguments.Trigger);
			// A disabled command returns without error, so the caller gets no sign that this store
			// stayed open.
			if (!closeStoreCommand.Enabled)
			{
				return;
			}
			var result = closeStoreCommand.Execute(cmdargs);
			if (!result.Succeeded)
			{
				throw new InvalidOperationException(string.Format("Failed to close store: {0}", store.Name));
			}
		}
	}
}
