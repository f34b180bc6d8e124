/*
 * Builds a DifferenceModel for a process-operation configuration. It first asks the view service
 * for the candidate processes and their arrows, choosing the output or input side according to the
 * configured direction. Then, if a difference operation is already stored for the process, it
 * preselects that operation's entry and connected process. The new model is returned cast to the
 * requested type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Difference;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Difference
{
	[IoC]
	internal class DifferenceModelBuilder
		: IProcessOperationModelBuilder
	{
		private readonly IProcessOperationsViewService m_ProcessOperationsViewService;
		private readonly IProcessOperationsService m_ProcessOperationsService;

		public DifferenceModelBuilder(
			IProcessOperationsViewService processOperationsViewService,
			IProcessOperationsService processOperationsService
			)
		{
			m_ProcessOperationsViewService = processOperationsViewService;
			m_ProcessOperationsService = processOperationsService;
		}

		public T Create<T>(ProcessOperationConfiguration configuration)
			where T : ProcessOperationModel
		{
			// Rejects any T that is not DifferenceModel or derived from it, before any service is
			// called.
			if (!typeof(DifferenceModel).IsAssignableFrom(typeof(T)))
			{
				throw new NotSupportedException("T must be DifferenceControlModel");
			}
			var processesOfModel = default(IDictionary<ProcessModel, ArrowId>);

			// Input-to-output offers the processes from the output-side map, output-to-input those
			// from the input-side map; any other direction value ends in an ArgumentException.
			if (configuration.Direction == SpecificationDirection.InputToOutput)
			{
				processesOfModel = m_ProcessOperationsViewService.GetArrowByOutputProcesses(configuration.ProcessInfo);
			}
			else if (configuration.Direction == SpecificationDirection.OutputToInput)
			{
				processesOfModel = m_ProcessOperationsViewService.GetArrowByInputProcesses(configuration.ProcessInfo);
			}
			else
			{
				throw new ArgumentException("invalid direction given in configuration", "configuration");
			}

			var selectedEntry = default(DomainModel.Entries.IEntry);
			var selectedProcess = default(ProcessModel);

			var existingDifferenceProcessOperationInfo = default(DomainModel.ProcessOperations.Operations.Difference.Difference);

			// With no stored difference operation for this process, entry and process stay null,
			// so the editor starts with nothing selected.
			if (m_ProcessOperationsService
				.TryGetProcessOperationForProcess(
					configuration.ProcessInfo,
					out existingDifferenceProcessOperationInfo))
			{
				selectedEntry =
					m_ProcessOperationsService
						.GetEntry(
							configuration.ProcessInfo.ModelId,
							existingDifferenceProcessOperationInfo
								.EntryId);
				// Matches the stored connected process id against the candidate keys; if no
				// candidate has that id, the selected process stays null while the entry is still
				// set.
				selectedProcess =
					processesOfModel
						.Keys
						.FirstOrDefault(
							p =>
							p
								.Id ==
							existingDifferenceProcessOperationInfo
								.ConnectedProcessId);
			}

			return new DifferenceModel(
				configuration,
				processesOfModel,
				selectedEntry,
				selectedProcess,
				configuration.Direction) as T;
		}
	}
}
