using System;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Sum;
using Prism.Commands;
using Vellalia.eSankey.Calculation.UI.Properties;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Sum
{
    /// <summary>
    /// View model for editing a sum operation. It loads a SumModel through the view service and
    /// lets the user pick an entry through a command. It shows the entry's name and a
    /// direction-specific label. It hands the save check and saving back to the view service, each
    /// with a SumConfiguration built from the model. HasErrors follows whether an entry is
    /// selected.
    /// </summary>
    internal class SumViewModel : ProcessOperationViewModel
    {
        private readonly SumModel m_Model;
        private string m_ProductName;

        public SumViewModel([NotNull] ProcessOperationConfiguration configuration, [NotNull] IProcessOperationsViewService processOperationsViewService)
            : base(processOperationsViewService)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }

            SelectEntryCommand = new DelegateCommand<object>(SelectEntry);

            // The sum Operation.Id routes this call to the sum extension's model builder, which
            // accepts SumModel.
            m_Model = ProcessOperationsViewService.GetControlModel<SumModel>(Operation.Id, configuration);
            // Runs after the model is set, so HasErrors and ProductName reflect any entry already
            // stored.
            UpdateProduct();
        }

        [DataMember]
        public System.Windows.Input.ICommand SelectEntryCommand { get; }

        [DataMember]
        public string ProductName
        {
            get => m_ProductName;
            set
            {
                if (m_ProductName != value)
                {
                    m_ProductName = value;
                    RaisePropertyChanged(nameof(ProductName));
                }
            }
        }

        private IEntry SelectedEntry
        {
            get => m_Model.SelectedEntry;
            set
            {
                // Only a real change updates the model and refreshes the name and error flag.
                if (m_Model.SelectedEntry != value)
                {
                    m_Model.SelectedEntry = value;
                    UpdateProduct();
                }
            }
        }

        public string ProductNameLabel
        {
            get
            {
                // The label text depends on the model's direction; any value other than Output or
                // Input throws.
                switch (m_Model.Direction)
                {
                    case Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.SpecificationDirection.Output:
                        return string.Format(Resources.SumSelectedEntryLabelText, Resources.SumSelectedEntryLabelOutputDirection);
                    case Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.SpecificationDirection.Input:
                        return string.Format(Resources.SumSelectedEntryLabelText, Resources.SumSelectedEntryLabelInputDirection);
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        private void SelectEntry(object obj)
        {
            // If no entry is selected in the repository, the current entry is kept unchanged.
            if (ProcessOperationsViewService.TrySelectEntry(m_Model.ModelId, out IEntry selectedEntry))
            {
                SelectedEntry = selectedEntry;
            }
        }

        private void UpdateProduct()
        {
            // A null entry sets HasErrors and shows an empty name. The base raises ErrorsChanged
            // only when the flag flips.
            HasErrors = m_Model.SelectedEntry == null;
            ProductName = m_Model.SelectedEntry != null ? m_Model.SelectedEntry.Name : string.Empty;
        }

        public override bool CanSave()
        {
            // Reads SelectedEntry.Id, so an entry must be chosen, which HasErrors signals. When
            // manual flows exist on the destination arrow, the view service asks the user before
            // allowing the save.
            var configuration = new SumConfiguration(m_Model.ModelId, m_Model.ProcessId, m_Model.SelectedEntry.Id, m_Model.Direction);
            return ProcessOperationsViewService.CanSave(configuration, m_Model);
        }

        public override void Save()
        {
            // The view service saves the operation, marks the destination flow as calculated and
            // then recalculates the model, in that order.
            var configuration = new SumConfiguration(m_Model.ModelId, m_Model.ProcessId, m_Model.SelectedEntry.Id, m_Model.Direction);
            ProcessOperationsViewService.Save(configuration, m_Model);           
        }
    }
}
