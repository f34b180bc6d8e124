/*
 * Base class for converters that turn a process operation configuration into a process
 * specification. Each subclass implements Convert in two steps: it fetches a blank specification
 * through one of the GetEmpty helpers, then adds variables through the Add helpers, which all
 * forward to the specify-process domain service. The repository is read only to reuse a
 * specification already stored for the model and process; when none is stored, a new one is
 * created. Subclasses also use ProcessOperationsService to read the model's arrows and choose
 * which arrow each variable is bound to.
 */
using System;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations
{
    internal abstract class ConvertProcessOperationToSpecification : IConvertProcessOperationToSpecification
    {
        private readonly ISpecifyProcessDomainService m_SpecifyProcessDomainService;
        private readonly IProcessSpecificationRepository m_ProcessSpecificationRepository;

        /// <summary>
        /// Each operation implements this. It receives the base configuration type, so each
        /// override in this folder casts it to its own configuration subclass and throws
        /// InvalidCastException on a mismatch.
        /// </summary>
        public abstract ProcessSpecification Convert(ProcessOperationConfiguration configuration);

        protected IProcessOperationsService ProcessOperationsService { get; }

        protected ConvertProcessOperationToSpecification(IProcessOperationsService processOperationsService,
            IProcessSpecificationRepository processSpecificationRepository,
            ISpecifyProcessDomainService specifyProcessDomainService)
        {
            // All three dependencies are checked before any of them is stored.
            if (processOperationsService == null)
            {
                throw new ArgumentNullException(nameof(processOperationsService));
            }
            if (processSpecificationRepository == null)
            {
                throw new ArgumentNullException(nameof(processSpecificationRepository));
            }
            if (specifyProcessDomainService == null)
            {
                throw new ArgumentNullException(nameof(specifyProcessDomainService));
            }

            m_ProcessSpecificationRepository = processSpecificationRepository;
            m_SpecifyProcessDomainService = specifyProcessDomainService;
            ProcessOperationsService = processOperationsService;
        }

        /// <summary>
        /// Looks up the stored specification by model id and process id, and creates a fresh one
        /// for the process when none is found. Either way the result goes through
        /// ResetSpecification, so callers start from the same point whether or not a specification
        /// was stored.
        /// </summary>
        protected ProcessSpecification GetEmptyProcessSpecification(ProcessOperationConfiguration configuration)
        {
            if (!m_ProcessSpecificationRepository.TryGetSpecification(configuration.ModelId, configuration.ProcessId, out var specification))
            {
                specification = ProcessSpecification.CreateForProcess(configuration.ProcessId);
            }
            m_SpecifyProcessDomainService.ResetSpecification(specification);
            return specification;
        }

        /// <summary>
        /// The conversion to user-defined is applied only after the reset in
        /// GetEmptyProcessSpecification. The Merge, Split and Sum converters all start from this
        /// variant.
        /// </summary>
        protected ProcessSpecification GetEmptyUserDefinedProcessSpecification(ProcessOperationConfiguration configuration)
        {
            var specification = GetEmptyProcessSpecification(configuration);
            m_SpecifyProcessDomainService.ConvertToUserDefined(specification);
            return specification;
        }

        protected ProcessSpecification GetEmptyUnspecifiedProcessSpecification(ProcessOperationConfiguration configuration)
        {
            var specification = GetEmptyProcessSpecification(configuration);
            m_SpecifyProcessDomainService.ConvertToUnspecified(specification);
            return specification;
        }

        /// <summary>
        /// Adds a link variable under the given id that is bound to the generic all-input-flows
        /// entry on the given arrows. Expression variables added later can refer to this id to use
        /// the total of all inputs.
        /// </summary>
        protected void AddAllInputs(ProcessSpecification specification, string id, Arrows.ArrowId arrowId)
        {
            var entryId = new EntryId(GenericEntryCollection.GenericAllInputFlowsGuid);
            m_SpecifyProcessDomainService.AddInputLinkVariable(specification, id, entryId, arrowId);
        }

        protected void AddAllOutputs(ProcessSpecification specification, string id, Arrows.ArrowId arrowId)
        {
            var entryId = new EntryId(GenericEntryCollection.GenericAllOutputFlowsGuid);
            m_SpecifyProcessDomainService.AddOutputLinkVariable(specification, id, entryId, arrowId);
        }

        protected void AddInput(ProcessSpecification specification, string id, EntryId entryId,
            Arrows.ArrowId arrowId, string expression)
        {
            m_SpecifyProcessDomainService.AddInputExpressionVariable(specification, id, entryId, arrowId, expression);
        }

        protected void AddOutput(ProcessSpecification specification, string id, EntryId entryId,
            Arrows.ArrowId arrowId, string expression)
        {
            m_SpecifyProcessDomainService.AddOutputExpressionVariable(specification, id, entryId, arrowId, expression);
        }

        /// <summary>
        /// Adds an input expression variable bound to the generic all-output-flows entry rather
        /// than to a specific entry. The converters use it in the ToInput direction, so an incoming
        /// arrow's value is computed from an output-side total.
        /// </summary>
        protected void AddAllOutputsInput(ProcessSpecification specification, string id, Arrows.ArrowId arrowId, string expression)
        {
            var entryId = new EntryId(GenericEntryCollection.GenericAllOutputFlowsGuid);
            m_SpecifyProcessDomainService.AddInputExpressionVariable(specification, id, entryId, arrowId, expression);
        }

        /// <summary>
        /// Mirror of AddAllOutputsInput: adds an output expression variable bound to the generic
        /// all-input-flows entry.
        /// </summary>
        protected void AddAllInputsOutput(ProcessSpecification specification, string id, Arrows.ArrowId arrowId, string expression)
        {
            var entryId = new EntryId(GenericEntryCollection.GenericAllInputFlowsGuid);
            m_SpecifyProcessDomainService.AddOutputExpressionVariable(specification, id, entryId, arrowId, expression);
        }

        /// <summary>
        /// Name, unit and description are optional; they default to null and are passed on
        /// unchanged.
        /// </summary>
        protected void AddParameter(ProcessSpecification specification, string id, double value,
            string name = null, string unit = null, string description = null)
        {
            m_SpecifyProcessDomainService.AddParameter(specification, id, value, name, unit, description);
        }
    }
}
