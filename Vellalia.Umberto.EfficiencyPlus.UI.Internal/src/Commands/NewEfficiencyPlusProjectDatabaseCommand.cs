using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Runtime.Preference;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.DomainModel;
using Ixvivex.Persistence;
using Ixvivex.UI;
using Ixvivex.UI.Dialogs;
using Vellalia.Umberto.BusinessLayer;
using Vellalia.Umberto.EfficiencyPlus.UI.Internal.Properties;
using Vellalia.Umberto.NetEditor.UI;
using Vellalia.Umberto.Project;
using Vellalia.Umberto.Workbench.UI;
using Vellalia.Umberto.Workbench.UI.Commands;
using System;
using System.Collections.Generic;

namespace Vellalia.Umberto.EfficiencyPlus.UI.Internal.Commands
{
	/// <summary>
	/// Adds a command to create a new EfficiencyPlus project database.
	/// </summary>
	[ExecutableDescription(typeof (Resources), "NewEfficiencyPlusProjectDatabaseCommandDescription")]
	[SupportsUndoRedo(false)]
	sealed class NewEfficiencyPlusProjectDatabaseCommand : NewUmbertoProjectDatabaseCommand
	{
		private readonly ISelectionService m_SelectionService;
		private readonly IDomainModelService m_DomainModelService;

		/// <summary>
		/// Initializes a new instance of the <see cref="NewEfficiencyPlusProjectDatabaseCommand"/> class.
		/// </summary>
		/// <param name="persistenceService">The persistence service.</param>
		/// <param name="preferenceService">The preference service.</param>
		/// <param name="commandService">The command service.</param>
		/// <param name="dialogFactory">The dialog factory.</param>
		/// <param name="labelDecoratorService">The label decorator service.</param>
		/// <param name="objectBuilderService">The domain instance builder service.</param>
		/// <param name="progressService">The progress service.</param>
		/// <param name="product">The product.</param>
		/// <param name="logProvider">The log provider.</param>
		/// <param name="contextService">The context service.</param>
		/// <param name="partRegistryListenerService">The part registry listener service.</param>
		/// <param name="undoRedoManager">The undo/redo manager.</param>
		/// <param name="selectionService">The selection service</param>
		/// <param name="domainModelService">The domain model service</param>
		/// <exception cref="ArgumentNullException">Thrown if any argument is <see langword="null"/>.</exception>
		public NewEfficiencyPlusProjectDatabaseCommand(IPersistenceService persistenceService, IPreferenceService preferenceService,
			ICommandService commandService, IDialogFactory dialogFactory, ILabelDecoratorService labelDecoratorService, IObjectBuilderService objectBuilderService,
			IProgressService progressService, IProduct product, ILogProvider logProvider, IContextService contextService, IPartRegistryListenerService partRegistryListenerService, IUndoRedoManager undoRedoManager, ISelectionService selectionService,
			IDomainModelService domainModelService)
			: base(persistenceService, preferenceService, commandService, dialogFactory, labelDecoratorService, objectBuilderService, progressService, product, logProvider, contextService, partRegistryListenerService, undoRedoManager)
		{
			if (selectionService == null)
				throw new ArgumentNullException(nameof(selectionService));
			if (domainModelService == null)
				throw new ArgumentNullException(nameof(domainModelService));
			m_SelectionService = selectionService;
			m_DomainModelService = domainModelService;
		}

		#region Protected methods
		/// <summary>
		/// Builds the project.
		/// </summary>
		protected override IProject BuildProject(IDomainModelStore store)
		{
			// The conversation wraps the whole build so the project either commits fully or is
			// rolled back.
			using (var conversation = store.BeginConversation(ToString(), true, false))
			{
				// Resolves the builder by id, so it is the EfficiencyPlusProjectBuilder registered
				// under the same constant.
				var efficiencyPlusProjectBuilder = store.Activator.GetInstanceBuilder<IProjectBuilder>(Constants.Builders.EfficiencyPlusProjectBuilderId);
				IProject project;
				try
				{
					project = efficiencyPlusProjectBuilder.BuildProject(true);
					conversation.Commit();
				}
				catch (Exception)
				{
					conversation.Rollback();
					// Rethrows after rollback so the caller still sees the original exception and
					// stack.
					throw;
				}
				return project;
			}
		}

		/// <summary>
		/// Displays the default model.
		/// </summary>
		protected override IExecutionResult DisplayDefaultModel(IProject project, IExecutionArguments arguments)
		{
			// Guards the index below; a project without models aborts instead of throwing.
			if (project.Models.Count <= 0)
				return ExecutionResult.CreateAbortedDueToInvalidDomainModelState("Cannot display default model, project does not have any model.");

			// Only the first model is opened, even when the project has more.
			var result = project.Models[0].SelectAndOpenModel(m_SelectionService, CommandService);

			// The phase frame is only added after the model opened, since the insert command
			// relies on the open model's part being selected.
			if (result.Succeeded && !NoPhaseFrame(arguments))
				result = InsertPhaseFrame(result);

			return result;
		}

		private bool NoPhaseFrame(IExecutionArguments arguments)
		{
			// A missing parameter counts as false, so by default a phase frame is inserted.
			if (!Parameter.TryFindValueForParameter(arguments.Parameters, "NoPhaseFrameInNewModel", out bool noPhaseFrameInNewModel))
				noPhaseFrameInNewModel = false;

			return noPhaseFrameInNewModel;
		}

		private IExecutionResult InsertPhaseFrame(IExecutionResult result)
		{

			ICommand command = CommandService.GetCommand("vellalia.umberto.category.ui.internal.commands.insertPhaseFrame");

			// A disabled command is not run; it adds a failure to the result instead, which keeps
			// the opened model.
			if (command.Enabled)
			{
				IStatus insertPhaseFrameStatus = command.Execute(CommandExecutionArguments.CreateEmptyArguments(null));
				// The composite keeps the model-open result alongside the insert status.
				result = ExecutionResult.CreateComposite(insertPhaseFrameStatus.Message, result, ExecutionResult.CreateFromStatus(insertPhaseFrameStatus));
			}
			else
			{
				result = ExecutionResult.CreateComposite($"PhaseFrame could not be created.", result, ExecutionResult.CreateFailure("NetEditorView must be the selected part!"));
			}

			return result;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the id of this command.
		/// </summary>
		protected override String CommandId => Constants.Commands.NewEfficiencyPlusProjectCommand;

		#endregion

		protected override IEnumerable<IDomainModelStore> GetDatabasesToBeClosedFirst()
		{
			// Every open project store is closed before the new database is created.
			return m_DomainModelService.GetProjectStores();
		}
	}
}
