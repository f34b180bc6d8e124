/*
 * Resets a process within a model by deleting its specification and its operation and then setting
 * its error text to string.Empty, using three repositories injected at construction.
 */
using System;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;

namespace Vellalia.eSankey.Calculation.DomainModel.Processes
{
    [IoC]
    internal class ResetProcessService : IResetProcessService
    {
        private readonly IProcessSpecificationRepository m_ProcessSpecificationRepository;
        private readonly IProcessOperationRepository m_ProcessOperationRepository;
        private readonly IProcessRepository m_ProcessRepository;

        public ResetProcessService(IProcessSpecificationRepository processSpecificationRepository, IProcessOperationRepository processOperationRepository, IProcessRepository processRepository)
        {
            // Each repository is required, so a null one throws ArgumentNullException at
            // construction instead of later in Reset.
            if (processSpecificationRepository == null)
            {
                throw new ArgumentNullException(nameof(processSpecificationRepository));
            }
            if (processOperationRepository == null)
            {
                throw new ArgumentNullException(nameof(processOperationRepository));
            }
            if (processRepository == null)
            {
                throw new ArgumentNullException(nameof(processRepository));
            }

            m_ProcessSpecificationRepository = processSpecificationRepository;
            m_ProcessOperationRepository = processOperationRepository;
            m_ProcessRepository = processRepository;
        }

        /// <summary>
        /// Takes processId before modelId, while the repositories take modelId first. The three
        /// steps run in a fixed order, and an exception from one step stops the steps after it.
        /// </summary>
        public void Reset(ProcessId processId, ModelId modelId)
        {
            m_ProcessSpecificationRepository.Delete(modelId, processId);
            m_ProcessOperationRepository.Delete(modelId, processId);
            m_ProcessRepository.SetProcessError(modelId, processId, string.Empty);
        }
    }
}
