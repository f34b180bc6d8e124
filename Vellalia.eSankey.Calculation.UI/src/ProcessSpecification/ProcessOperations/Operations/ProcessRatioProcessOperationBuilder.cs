/*
 * Builds a ratio-based operation model for one process. It gathers the neighbouring processes on
 * the configured side, keeps the ratios already specified for them and makes new ratio entries for
 * the rest. Create gets input or output neighbours from the view service according to the
 * configuration's direction, asks the derived class for the stored ratios, and fills the gaps with
 * BuildNewRatioModel. If no neighbour has a stored ratio, the new entries share 100 evenly.
 * Otherwise the new entries keep whatever ratio BuildNewRatioModel gave them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations
{
	internal abstract class ProcessRatioProcessOperationBuilder<TOperationModel, TProcessRatioModel> : IProcessOperationModelBuilder
		where TOperationModel : ProcessOperationModel
		where TProcessRatioModel : class, IProcessRatioModel
	{
		private readonly IProcessOperationsViewService m_ProcessOperationsViewService;

		protected abstract TProcessRatioModel BuildNewRatioModel(ModelId modelId, ProcessId processId);

		protected abstract List<TProcessRatioModel> GetSpecifiedProcessRatioModels(ProcessOperationConfiguration configuration, ICollection<ProcessId> processes);

		protected abstract TOperationModel BuildOperationModel(ProcessOperationConfiguration configuration,
															   IDictionary<ProcessModel, DomainModel.Arrows.ArrowId> arrowByProcesses,
															   IEnumerable<TProcessRatioModel> ratioModels);

		protected ProcessRatioProcessOperationBuilder(IProcessOperationsViewService processOperationsViewService)
		{
			m_ProcessOperationsViewService = processOperationsViewService;
		}

		/// <summary>
		/// Throws NotSupportedException unless T is TOperationModel or a type derived from it.
		/// </summary>
		public T Create<T>(ProcessOperationConfiguration configuration)
			where T : ProcessOperationModel
		{
			if (!typeof(TOperationModel).IsAssignableFrom(typeof(T)))
			{
				throw new NotSupportedException($"T must be {typeof(TOperationModel).Name}");
			}

			var arrowByProcesses = GetArrowByProcesses(configuration);
			// The set drops duplicate process ids, so each neighbour gets at most one new ratio
			// entry.
			var processes = new HashSet<ProcessId>(arrowByProcesses.Select(a => a.Key.Id));

			var specifiedModels = GetSpecifiedProcessRatioModels(configuration, processes);
			var unspecifiedModels = GetUnspecifiedProcessEntryRatioModels(specifiedModels, processes, configuration.ProcessInfo.ModelId);

			// Default values apply only when nothing was specified; mixed cases are passed on as
			// they are.
			InitializeWithDefaultValuesIfAllUnspecified(specifiedModels, unspecifiedModels);

			// Specified ratios come first in the list, followed by the newly created ones.
			return BuildOperationModel(configuration, arrowByProcesses, specifiedModels.Concat(unspecifiedModels).ToList()) as T;
		}

		private static void InitializeWithDefaultValuesIfAllUnspecified(ICollection<TProcessRatioModel> specified,
																		ICollection<TProcessRatioModel> unspecified)
		{
			// Returns early if any ratio already exists. It also returns when there are no
			// neighbours, which keeps the division below from dividing by zero.
			if (specified.Count > 0
				|| unspecified.Count == 0)
			{
				return;
			}

			// Three unspecified processes each get Math.Round(33.333..., 2) = 33.33, so the shares
			// add up to 99.99; two get exactly 50.
			var sharedScore = Math.Round((100d / unspecified.Count), 2);

			foreach (var a in unspecified)
			{
				a.Ratio = sharedScore;
			}
		}

		private IList<TProcessRatioModel> GetUnspecifiedProcessEntryRatioModels(ICollection<TProcessRatioModel> specifiedModels,
																				IEnumerable<ProcessId> processes,
																				ModelId modelId)
		{
			// A process counts as specified if any stored ratio refers to it; every other
			// neighbour gets a fresh model from the derived class.
			var specifiedProcesses = new HashSet<ProcessId>(specifiedModels.Select(a => a.Process.Id));
			var missingProcessRatios = new List<TProcessRatioModel>();
			foreach (var p in processes)
			{
				if (specifiedProcesses.Contains(p))
				{
					continue;
				}

				var ratioModel = BuildNewRatioModel(modelId, p);
				missingProcessRatios.Add(ratioModel);
			}

			return missingProcessRatios;
		}

		private IDictionary<ProcessModel, DomainModel.Arrows.ArrowId> GetArrowByProcesses(ProcessOperationConfiguration configuration)
		{
			IDictionary<ProcessModel, DomainModel.Arrows.ArrowId> arrowByProcesses;

			// Output reads the processes on the outgoing arrows and Input those on the incoming
			// ones; any other direction throws ArgumentException.
			if (configuration.Direction == DomainModel.ProcessOperations.SpecificationDirection.Output)
			{
				arrowByProcesses = m_ProcessOperationsViewService.GetArrowByOutputProcesses(configuration.ProcessInfo);
			}
			else if (configuration.Direction == DomainModel.ProcessOperations.SpecificationDirection.Input)
			{
				arrowByProcesses = m_ProcessOperationsViewService.GetArrowByInputProcesses(configuration.ProcessInfo);
			}
			else
			{
				throw new ArgumentException("invalid direction given in configuration", nameof(configuration));
			}

			return arrowByProcesses;
		}
	}
}
