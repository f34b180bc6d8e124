/*
 * View model for the ignore operation. The constructor loads its IgnoreModel from the view
 * service; CanSave and Save each build a fresh IgnoreConfiguration from the model's model id,
 * process id and direction and pass it, together with the model, to the view service.
 */
using System;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Ignore
{
	internal class IgnoreViewModel : ProcessOperationViewModel
	{
		private readonly IgnoreModel m_Model;

		public IgnoreViewModel(
			ProcessOperationConfiguration configuration,
			IProcessOperationsViewService processOperationsViewService)
			: base(processOperationsViewService)
		{
			if (configuration == null)
			{
				throw new ArgumentNullException("configuration");
			}
			m_Model = processOperationsViewService
				.GetControlModel<IgnoreModel>(
					DomainModel.ProcessOperations.Operations.Ignore.Operation.Id,
					configuration);
		}

		public override bool CanSave()
		{
			var configuration =
				new DomainModel.ProcessOperations.Operations.Ignore
					.IgnoreConfiguration(
					m_Model.ModelId,
					m_Model.ProcessId,
					m_Model.Direction);

			return ProcessOperationsViewService.CanSave(
				configuration,
				m_Model);
		}

		public override void Save()
		{
			var configuration =
				new DomainModel.ProcessOperations.Operations.Ignore
					.IgnoreConfiguration(
					m_Model.ModelId,
					m_Model.ProcessId,
					m_Model.Direction);

			ProcessOperationsViewService.Save(
				configuration,
				m_Model);
		}
	}
}
