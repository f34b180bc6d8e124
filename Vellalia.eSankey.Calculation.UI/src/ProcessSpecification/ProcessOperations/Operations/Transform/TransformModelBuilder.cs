/*
 * Supplies the transform-specific steps of ProcessRatioProcessOperationBuilder. It creates a blank
 * ratio row for a process, rebuilds the ratio rows already stored for the process operation, and
 * wraps rows and the process-to-arrow map in a TransformModel. Stored rows are rebuilt by looking
 * up each process in the specification repository and each entry through the operations service.
 */
using System.Collections.Generic;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Transform
{
	[IoC]
	class TransformModelBuilder
		: ProcessRatioProcessOperationBuilder<TransformModel,
			ProcessEntryRatioModel>
	{
		private readonly IProcessSpecificationModelRepository m_ProcessSpecificationModelRepository;
		private readonly DomainModel.ProcessOperations.IProcessOperationsService m_ProcessOperationsService;

		public TransformModelBuilder(
			IProcessOperationsViewService processOperationsViewService,
			DomainModel.ProcessOperations.IProcessOperationsService processOperationsService,
			IProcessSpecificationModelRepository processSpecificationModelRepository
			)
			: base(processOperationsViewService)
		{
			m_ProcessOperationsService = processOperationsService;
			m_ProcessSpecificationModelRepository = processSpecificationModelRepository;
		}

		/// <summary>
		/// A new row receives only the model id and the process looked up in the repository; ratio
		/// and entry are not set here.
		/// </summary>
		protected override ProcessEntryRatioModel BuildNewRatioModel(
			ModelId modelId,
			ProcessId processId)
		{
			return new ProcessEntryRatioModel(
				modelId,
				m_ProcessSpecificationModelRepository.GetProcess(
					modelId,
					processId));
		}

		protected override List<ProcessEntryRatioModel>
			GetSpecifiedProcessRatioModels(
				ProcessOperationConfiguration configuration,
				ICollection<ProcessId> processes)
		{
			var result = new List<ProcessEntryRatioModel>();

			var processOperationInfo = default(DomainModel.ProcessOperations.Operations.Transform.Transform);
			// No stored transform for this process gives an empty list, not null.
			if (!m_ProcessOperationsService
				.TryGetProcessOperationForProcess(
					configuration.ProcessInfo,
					out processOperationInfo))
			{
				return result;
			}

			foreach (var processEntryRatio in processOperationInfo.GetRatios())
			{
				// Stored ratios whose process is not in the given collection are skipped. Example:
				// stored ratios for P1 and P2 with processes {P1} produce one row, for P1.
				if (processes.Contains(processEntryRatio.ProcessId))
				{
					var processEntryRatioModel = new ProcessEntryRatioModel(
						configuration.ProcessInfo.ModelId,
						m_ProcessSpecificationModelRepository.GetProcess(
							configuration.ProcessInfo.ModelId,
							processEntryRatio.ProcessId))
					{
						Ratio = processEntryRatio.Ratio,
						Entry = m_ProcessOperationsService.GetEntry(
							configuration.ProcessInfo.ModelId,
							processEntryRatio.EntryId),
					};

					result.Add(processEntryRatioModel);
				}
			}
			return result;
		}

		/// <summary>
		/// The model takes its direction from the configuration itself.
		/// </summary>
		protected override TransformModel BuildOperationModel(
			ProcessOperationConfiguration configuration,
			IDictionary<ProcessModel, ArrowId> arrowByProcesses,
			IEnumerable<ProcessEntryRatioModel> ratioModels)
		{
			return new TransformModel(
				configuration,
				arrowByProcesses,
				ratioModels,
				configuration.Direction);
		}
	}
}
