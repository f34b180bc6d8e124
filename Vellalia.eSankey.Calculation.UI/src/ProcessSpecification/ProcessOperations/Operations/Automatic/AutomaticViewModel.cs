using System;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Automatic;
using Vellalia.eSankey.Calculation.UI.Advanced.Wpf;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Automatic
{
    internal class AutomaticViewModel : ProcessOperationViewModel
    {
        readonly AutomaticModel m_Model;

        public AutomaticViewModel(ProcessOperationConfiguration configuration, IProcessOperationsViewService processOperationsViewService)
        :base(processOperationsViewService)
        {
            if (configuration == null)
                throw new ArgumentNullException(nameof(configuration));

            // Obtained from the view service so that saving writes back the same model instance
            // the service tracks.
            m_Model = processOperationsViewService.GetControlModel<AutomaticModel>(Operation.Id, configuration);
        }

        /// <summary>
        /// The configuration carries only model, process and direction, because the automatic
        /// operation has no further settings.
        /// </summary>
        public override bool CanSave()
        {
            var configuration = new AutomaticConfiguration(m_Model.ModelId, m_Model.ProcessId, m_Model.Direction);
            return ProcessOperationsViewService.CanSave(configuration, m_Model);
        }

        public override void Save()
        {
            var configuration = new AutomaticConfiguration(m_Model.ModelId, m_Model.ProcessId, m_Model.Direction);
            ProcessOperationsViewService.Save(configuration, m_Model);
        }
    }
}
