/*
 * Creates a new bw!MFCA project database on top of the shared Umberto new-database command. The
 * project is built inside its own conversation by the builder registered under
 * BwMfcaProjectBuilderId. All open project stores are returned as databases to close first.
 * Afterwards the first model is selected and opened in the net editor. Unless the
 * NoPhaseFrameInNewModel parameter is true, a phase frame is then inserted through another
 * command, and its outcome is combined with the open result.
 */
using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Runtime.Preference;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.Core.Utilities;
using Ixvivex.DomainModel;
using Ixvivex.Persistence;
using Ixvivex.UI;
using Ixvivex.UI.Dialogs;
using Vellalia.Umberto.BusinessLayer;
using Vellalia.Umberto.NetEditor.UI;
using Vellalia.Umberto.Project;
using Vellalia.Umberto.Workbench.UI;
using Vellalia.Umberto.Workbench.UI.Commands;
using Vellalia.UmbertoBwMfca.UI.Internal.Properties;

namespace Vellalia.UmbertoBwMfca.UI.Internal.Commands
{
	[ExecutableDescription(typeof(Resources), nameof(Resources.NewBwMfcaProjectDatabaseCommandDescription))]
	[SupportsUndoRedo(false)]
	internal sealed class NewBwMfcaProjectDatabaseCommand : NewUmbertoProjectDatabaseCommand
	{
	    private readonly ISelectionService m_SelectionService;
        private readonly IDomainModelService m_DomainModelService;

        public NewBwMfcaProjectDatabaseCommand(IPersistenceService persistenceService, IPreferenceService preferenceService, ICommandService commandService, IDialogFactory dialogFactory, ILabelDecoratorService labelDecoratorService, IObjectBuilderService objectBuilderService, IProgressService progressService, IProduct product, ILogProvider logProvider, IContextService contextService, IPartRegistryListenerService partRegistryListenerService, IUndoRedoManager undoRedoManager, ISelectionService selectionService, IDomainModelService domainModelService, INetworkPathAlerter networkPathAlerter)
			: base(persistenceService, preferenceService, commandService, dialogFactory, labelDecoratorService, objectBuilderService, progressService, product, logProvider, contextService, partRegistryListenerService, undoRedoManager, networkPathAlerter)
		{
            // Only the two services kept by this class are checked here; the rest go straight to
            // the base constructor.
            if (selectionService == null)
                throw new ArgumentNullException(nameof(selectionService));

            if (domainModelService == null)
                throw new ArgumentNullException(nameof(domainModelService));
            
            m_SelectionService = selectionService;
		    m_DomainModelService = domainModelService;
		}

		protected override IProject BuildProject(IDomainModelStore store)
		{
			// The conversation is committed when the build succeeds and rolled back, with the
			// exception rethrown, when it fails; the using block disposes it either way.
			using (IConversation conversation = store.BeginConversation(ToString(), true, false))
			{
				// The id matches the one in the DomainInstanceBuilder attribute of
				// BwMfcaProjectBuilder.
				IProjectBuilder builder = store.Activator.GetInstanceBuilder<IProjectBuilder>(Constants.Builders.BwMfcaProjectBuilderId);

				IProject project;
				try
				{
					project = builder.BuildProject(true);

					conversation.Commit();
				}
				catch (Exception)
				{
					conversation.Rollback();
					throw;
				}

				return project;
			}
		}

        protected override IExecutionResult DisplayDefaultModel(IProject project, IExecutionArguments arguments)
        {
            // A project without models yields an aborted result instead of an exception.
            if (project.Models.Count <= 0)
            {
                return ExecutionResult.CreateAbortedDueToInvalidDomainModelState("Cannot display default model, project does not have any model.");
            }
            
            var result = NetEditorUtils.SelectAndOpenModel(project.Models[0], m_SelectionService, CommandService);
            // The phase frame is attempted only when opening the model succeeded, so a failed open
            // is returned unchanged.
            if (result.Succeeded && !NoPhaseFrame(arguments))
            {
                result = InsertPhaseFrame(result);
            }

            return result; 
        }

        private bool NoPhaseFrame(IExecutionArguments arguments)
        {
            // A missing parameter counts as false, so the phase frame is inserted by default.
            if (!Parameter.TryFindValueForParameter(arguments.Parameters, "NoPhaseFrameInNewModel", out bool noPhaseFrame))
              noPhaseFrame = false;

            return noPhaseFrame;
        }

        private IExecutionResult InsertPhaseFrame(IExecutionResult result)
        {
            ICommand phaseFrameCommand = CommandService.GetCommand("vellalia.umberto.category.ui.internal.commands.insertPhaseFrame");
            // A disabled phase-frame command still yields a composite result, with a failure
            // saying the net editor view must be the selected part.
            if (phaseFrameCommand.Enabled)
            {
                IStatus phaseFrameCommandResult = phaseFrameCommand.Execute(CommandExecutionArguments.CreateEmptyArguments(null));
                result = ExecutionResult.CreateComposite(phaseFrameCommandResult.Message, result, ExecutionResult.CreateFromStatus(phaseFrameCommandResult));
            }
            else
            {
                result = ExecutionResult.CreateComposite("PhaseFrame could not be created.", result, ExecutionResult.CreateFailure("NetEditorView must be the selected part!"));
            }

            return result;
        }
        
		protected override string CommandId
		{
			get { return Constants.Commands.NewBwMfcaProjectCommand; }
        }

        protected override IEnumerable<IDomainModelStore> GetDatabasesToBeClosedFirst()
        {
            // Every project store known to the domain model service is returned as a database to
            // close first.
            return m_DomainModelService.GetProjectStores();
        }
	}
}
