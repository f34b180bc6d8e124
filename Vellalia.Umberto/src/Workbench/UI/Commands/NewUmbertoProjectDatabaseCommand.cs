/*
 * Base of the commands that create a project database. Execute creates the store through the base
 * class, lets the subclass build the project in it, clears the undo history and lets the subclass
 * show the default model. A progress operation spans the whole run and is closed on every path.
 * When an alerter was given, ValidateFile lets the user decline a file on a network path before it
 * is taken.
 */
using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.Preference;
using Ixvivex.Core.Runtime.Progress;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.Core.Utilities;
using Ixvivex.DomainModel;
using Ixvivex.Persistence;
using Ixvivex.Persistence.UI.Commands;
using Ixvivex.UI.Dialogs;
using Vellalia.Umberto.Project;

namespace Vellalia.Umberto.Workbench.UI.Commands
{
    /// <summary>
    /// Creates a new project database, builds the edition's project in it and displays its default
    /// model.
    /// </summary>
    public abstract class NewUmbertoProjectDatabaseCommand : DatabaseCommandBase, IExecutable
    {
        private readonly IUndoRedoManager m_UndoRedoManager;
        private readonly INetworkPathAlerter m_NetworkPathAlerter;

        #region Constructors

        /// <summary>
        /// Passes no network path alerter, so every file path passes ValidateFile.
        /// </summary>
        protected NewUmbertoProjectDatabaseCommand(IPersistenceService persistenceService, IPreferenceService preferenceService,
            ICommandService commandService, IDialogFactory dialogFactory, ILabelDecoratorService labelDecoratorService, IObjectBuilderService objectBuilderService,
            IProgressService progressService, IProduct product, ILogProvider logProvider, IContextService contextService,
            IPartRegistryListenerService partRegistryListenerService, IUndoRedoManager undoRedoManager)
            : this(persistenceService, preferenceService, commandService, dialogFactory, labelDecoratorService, objectBuilderService, progressService,
                product, logProvider, contextService, partRegistryListenerService, undoRedoManager, null)
        {
        }

        /// <summary>
        /// With a network path alerter, a database file on a network path is only taken when the
        /// user confirms it.
        /// </summary>
        protected NewUmbertoProjectDatabaseCommand(IPersistenceService persistenceService, IPreferenceService preferenceService,
            ICommandService commandService, IDialogFactory dialogFactory, ILabelDecoratorService labelDecoratorService, IObjectBuilderService objectBuilderService,
            IProgressService progressService, IProduct product, ILogProvider logProvider, IContextService contextService,
            IPartRegistryListenerService partRegistryListenerService, IUndoRedoManager undoRedoManager, INetworkPathAlerter networkPathAlerter)
            : base(persistenceService, preferenceService, commandService, dialogFactory, labelDecoratorService, objectBuilderService, progressService, product, logProvider)
        {
            // These checks run after the base constructor has already taken the other services.
            if (contextService == null)
                throw new ArgumentNullException(nameof(contextService));
            if (partRegistryListenerService == null)
                throw new ArgumentNullException(nameof(partRegistryListenerService));
            if (undoRedoManager == null)
                throw new ArgumentNullException(nameof(undoRedoManager));

            m_UndoRedoManager = undoRedoManager;
            // May be null; ValidateFile then accepts every path.
            m_NetworkPathAlerter = networkPathAlerter;
        }

        #endregion

        #region IExecutable Members

        /// <summary>
        /// The project is only built when the database was created; the default model is only
        /// displayed when the project was built.
        /// </summary>
        public IExecutionResult Execute(IExecutionArguments arguments)
        {
            // Created from the command's id; the finally block closes it even when a step throws
            // or the creation fails.
            IOperationProgress operationProgress = ProgressService.CreateOperationProgress(CommandId);
            try
            {
                StoreDetails storeDetails;
                IDomainModelStore store;
                IExecutionResult result = CreateNewDatabase(arguments, operationProgress, out storeDetails, out store);
                // A result that did not succeed is returned as it is, before any project is built
                // or the history is cleared.
                if (!result.Succeeded)
                    return result;

                // The subclass builds the edition's project in the new store; an exception here
                // skips clearing the history and displaying the model.
                IProject project = BuildProject(store);

                // The history of the databases closed before does not apply to the new one.
                m_UndoRedoManager.Clear();

                // The command's result is the display's result, so a failure to show the model
                // fails the command even though the database and the project exist.
                return DisplayDefaultModel(project, arguments);
            }
            finally
            {
                operationProgress.Close();
            }
        }

        #endregion

        #region Protected methods

        protected abstract IProject BuildProject(IDomainModelStore store);

        protected abstract IExecutionResult DisplayDefaultModel(IProject project, IExecutionArguments arguments);

        protected override bool ValidateFile(string fileName)
        {
            // Passes when there is no alerter or the path is not a network path; for a network
            // path the user's answer decides, so declining returns false.
            return m_NetworkPathAlerter == null
                   || !m_NetworkPathAlerter.IsNetworkPath(fileName)
                   || m_NetworkPathAlerter.ConfirmToOpenOnNetworkPath(fileName);
        }

        #endregion
    }
}
