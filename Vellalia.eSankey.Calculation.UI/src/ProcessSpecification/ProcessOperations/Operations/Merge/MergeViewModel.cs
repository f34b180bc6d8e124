/*
 * Edits a Merge operation for one configuration. The control model comes from the process
 * operations view service, keyed by the Merge operation id. CanSave and Save both build a fresh
 * MergeConfiguration from the model's id, process and direction. They pass it to that service
 * together with the model.
 */
using System;

using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Merge;
using Vellalia.eSankey.Calculation.UI.Advanced.Wpf;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Merge
{
	internal class MergeViewModel : ProcessOperationViewModel
	{
		private readonly MergeModel m_Model;

		public MergeViewModel(ProcessOperationConfiguration configuration, IProcessOperationsViewService processOperationsViewService)
			: base(processOperationsViewService)
		{
			if (configuration == null)
			{
				throw new ArgumentNullException(nameof(configuration));
			}

			// The service resolves the MergeModel for this configuration, and the model keeps its
			// chosen destination arrow.
			m_Model = processOperationsViewService.GetControlModel<MergeModel>(Operation.Id, configuration);
		}

		public override bool CanSave()
		{
			// A Merge configuration carries only identity and direction, so the check needs no
			// user input.
			MergeConfiguration operation = new MergeConfiguration(m_Model.ModelId, m_Model.ProcessId, m_Model.Direction);

			return ProcessOperationsViewService.CanSave(operation, m_Model);
		}

		public override void Save()
		{
			MergeConfiguration operation = new MergeConfiguration(m_Model.ModelId, m_Model.ProcessId, m_Model.Direction);

			ProcessOperationsViewService.Save(operation, m_Model);
		}
	}
}
