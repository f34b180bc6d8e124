/*
 * Creates a new LCAPlus project database by overriding hooks of the base new-project command.
 * BuildProject creates the project in a store conversation, using the builder registered under the
 * LCAPlus builder id, and commits or rolls back. DisplayDefaultModel opens the project's first
 * model and then, unless a command parameter turns it off, runs the insert-phase-frame command and
 * combines both results. The two services this class adds are kept in fields: the selection
 * service is used to open the model, and the domain model service supplies the stores returned by
 * GetDatabasesToBeClosedFirst.
 */
using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Runtime.Preference;
using Ixvivex.DomainModel;
using Ixvivex.Persistence;
using Ixvivex.UI;
using Ixvivex.UI.Dialogs;
using Vellalia.Umberto.BusinessLayer;
using Vellalia.Umberto.NetEditor.UI;
using Vellalia.Umberto.Project;
using Vellalia.Umberto.Workbench.UI;
using Vellalia.Umberto.Workbench.UI.Commands;

namespace Vellalia.Umberto.LCAPlus.UI.Internal.Commands
{
    using Ixvivex.Core.Runtime;
    using Ixvivex.Core.Runtime.UndoRedo;
    using Properties;
    using static Vellalia.Umberto.LCAPlus.UI.Internal.Constants;

    /// <summary>
    /// The description text comes from the resource key of the same name, and the command is marked
    /// as not supporting undo and redo.
    /// </summary>
    [ExecutableDescription(typeof(Resources), "NewLCAPlusProjectDatabaseCommandDescription")]
    [SupportsUndoRedo(false)]
    internal sealed class NewLCAPlusProjectDatabaseCommand : NewUmbertoProjectDatabaseCommand, IExecutable
    {
        private readonly Ixvivex.UI.ISelectionService m_SelectionService;
        private readonly IDomainModelService m_DomainModelService;

        public NewLCAPlusProjectDatabaseCommand(IPersistenceService persistenceService,
                                                IPreferenceService preferenceService,
                                                ICommandService commandService,
                                                IDialogFactory dialogFactory,
                                                ILabelDecoratorService labelDecoratorService,
                                                IObjectBuilderService objectBuilderService,
                                                IProgressService progressService,
                                                IProduct product,
                                                ILogProvider logProvider,
                                                IContextService contextService,
                                                IPartRegistryListenerService partRegistryListenerService,
                                                IUndoRedoManager undoRedoManager,
                                                Ixvivex.UI.ISelectionService selectionService,
                                                IDomainModelService domainModelService)
            : base(persistenceService,
                preferenceService,
                commandService,
                dialogFactory,
                labelDecoratorService,
                objectBuilderService,
                progressService,
                product,
                logProvider,
                contextService,
                partRegistryListenerService,
                undoRedoManager)
        {
            // Only the two services this class adds are checked here; the other services go
            // straight to the base constructor.
            if (ReferenceEquals(selectionService, null))
            {
                throw new ArgumentNullException(nameof(selectionService));
            }

            if (ReferenceEquals(domainModelService, null))
            {
                throw new ArgumentNullException(nameof(domainModelService));
            }

            m_SelectionService = selectionService;
            m_DomainModelService = domainModelService;
        }

        /// <summary>
        /// The conversation is named after this command's ToString(), and it is committed only
        /// after the builder returns. Any exception rolls it back and is rethrown unchanged, so the
        /// caller sees the original error and the store does not keep a half-built project.
        /// </summary>
        protected override IProject BuildProject(IDomainModelStore store)
        {
            using (var conversation = store.BeginConversation(ToString(), true, false))
            {
                // Looking up the builder by the LCAPlus builder id yields LCAPlusProjectBuilder,
                // so the new project gets the LCAPlus cost and material groups.
                var projectBuilder = store.Activator.GetInstanceBuilder<IProjectBuilder>(Builders.LCAPlusProjectBuilderId);
                try
                {
                    var createdProject = projectBuilder.BuildProject(true);
                    conversation.Commit();
                    return createdProject;
                }
                catch (Exception)
                {
                    conversation.Rollback();
                    throw;
                }
            }
        }

        protected override IExecutionResult DisplayDefaultModel(IProject project, IExecutionArguments arguments)
        {
            // A project with zero models gets an aborted result here, because Models[0] below
            // would fail on an empty collection.
            if (project.Models.Count <= 0)
            {
                return ExecutionResult.CreateAbortedDueToInvalidDomainModelState("Cannot display default model, project does not have any model.");
            }

            // Only the first model is selected and opened; any other models are left closed.
            var result = NetEditorUtils.SelectAndOpenModel(project.Models[0], m_SelectionService, CommandService);

            // only create a phase frame if it is not disabled by a parameter
            if (result.Succeeded && !NoPhaseFrame(arguments)) 
            {
                result = InsertPhaseFrame(result);
            }

            return result;
        }

        /// <summary>
        /// Reads the boolean command parameter "NoPhaseFrameInNewModel", and treats a missing
        /// parameter as false. With no parameter the result is false and a phase frame is inserted;
        /// with the parameter set to true, insertion is skipped.
        /// </summary>
        private bool NoPhaseFrame(IExecutionArguments arguments)
        {
            bool noPhaseFrame;
            if (!Parameter.TryFindValueForParameter(arguments.Parameters, "NoPhaseFrameInNewModel", out noPhaseFrame))
            {
                noPhaseFrame = false;
            }

            return noPhaseFrame;
        }

        /// <summary>
        /// The returned composite always keeps the open-model result as its first child. If the
        /// insert command is enabled, it runs with empty arguments, and its status becomes the
        /// second child and its message the composite's message. If it is disabled, a fixed failure
        /// result is added instead, so a phase-frame problem shows up inside the returned
        /// composite.
        /// </summary>
        private IExecutionResult InsertPhaseFrame(IExecutionResult result)
        {
            var insertPhaseFrameCommand = CommandService.GetCommand("vellalia.umberto.category.ui.internal.commands.insertPhaseFrame");
            if (insertPhaseFrameCommand.Enabled)
            {
                var insertPhaseFrameCommandStatus = insertPhaseFrameCommand.Execute(CommandExecutionArguments.CreateEmptyArguments(null));
                result = ExecutionResult.CreateComposite(
                    insertPhaseFrameCommandStatus.Message,
                    result,
                    ExecutionResult.CreateFromStatus(insertPhaseFrameCommandStatus));
            }
            else
            {
                result =
                    ExecutionResult.CreateComposite(
                        "PhaseFrame could not be created.",
                        result,
                        ExecutionResult.CreateFailure("NetEditorView must be the selected part!"));
            }

            return result;
        }

        protected override string CommandId { get { return Commands.NewLCAPlusProjectCommand; } }

        /// <summary>
        /// Every project store that the domain model service reports is returned, not just stores
        /// that belong to the project being created.
        /// </summary>
        protected override IEnumerable<IDomainModelStore> GetDatabasesToBeClosedFirst()
        {
            return m_DomainModelService.GetProjectStores();
        }
    }
}
