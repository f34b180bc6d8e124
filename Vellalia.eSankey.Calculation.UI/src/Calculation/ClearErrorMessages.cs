/*
 * Resets the error text of every process in a model by writing an empty string through the process
 * repository for each process id the repository returns.
 */
using System;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.Core.Application;
using Vellalia.Core.Application.Handlers;

namespace Vellalia.eSankey.Calculation.UI.Calculation
{
    /// <summary>
    /// Clears all error message that are currently set on the processes
    /// </summary>
    [IoC]
    public class ClearErrorMessages : IClearErrorMessages
    {
        private readonly IProcessRepository m_Repository;

        public ClearErrorMessages(IProcessRepository repository)
        {
            // A null repository is rejected at construction, so Clear can use it without checking.
            if (repository == null) throw new ArgumentNullException(nameof(repository));
            m_Repository = repository;
        }


        public void Clear(ModelId modelId)
        {
            foreach (var id in m_Repository.GetProcesses(modelId))
            {
                m_Repository.SetProcessError(modelId, id, string.Empty);
            }
        }
    }
}
