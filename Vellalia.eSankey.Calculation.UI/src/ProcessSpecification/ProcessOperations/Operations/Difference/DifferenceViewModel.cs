/*
 * View model for the difference operation, in which the user picks a connected process and an
 * entry. The selections live in the DifferenceModel obtained from the view service, and this class
 * adds the output name and labels that depend on direction. Every PropertyChanged recomputes
 * HasErrors, which is true while either selection is missing. CanSave and Save build a
 * DifferenceConfiguration from both selections and pass it to the service.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Input;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Difference;
using Vellalia.eSankey.Calculation.UI.Advanced.Wpf;
using Vellalia.eSankey.Calculation.UI.Properties;
using Prism.Commands;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Difference
{
    internal class DifferenceViewModel : ProcessOperationViewModel
    {
        readonly DifferenceModel m_Model;
        /// <summary>
        /// Starts as null and holds the selected entry's name, or an empty string when no entry is
        /// selected.
        /// </summary>
        string m_OutputName;

        public DifferenceViewModel(ProcessOperationConfiguration configuration, IProcessOperationsViewService processOperationsViewService)
            : base(processOperationsViewService)
        {
            if (configuration == null)
                throw new ArgumentNullException(nameof(configuration));

            SelectEntryCommand = new DelegateCommand<object>(SelectEntry);
            // Subscribed before the model is loaded, so the first OutputName change in the
            // constructor already runs UpdateErrors. Any later raised property, such as
            // SelectedProcess, re-checks errors as well.
            this.PropertyChanged += (sender, args) => UpdateErrors();

            m_Model = ProcessOperationsViewService.GetControlModel<DifferenceModel>(Operation.Id, configuration);

            // m_OutputName starts null, so setting it to a non-null name or to the empty string
            // raises PropertyChanged, which computes HasErrors once during construction.
            UpdateOutputName();
        }

        [DataMember]
        public ICommand SelectEntryCommand { get; }

        /// <summary>
        /// Exposes the keys of m_Model.Processes as the list of processes to choose from.
        /// </summary>
        public System.Collections.Generic.IEnumerable<ProcessModel> Processes => m_Model.Processes.Keys;

        /// <summary>
        /// This private property raises no change event itself. The UI and the error check learn of
        /// a new entry only through the OutputName change that UpdateOutputName triggers.
        /// </summary>
        IEntry SelectedEntry
        {
            get => m_Model.SelectedEntry;
            set
            {
                // Assigning the same entry again returns early and changes nothing.
                if (m_Model.SelectedEntry == value)
                    return;

                m_Model.SelectedEntry = value;

                UpdateOutputName();
            }
        }

        void UpdateOutputName()
        {
            // With no entry selected the name becomes an empty string, so the bound text shows
            // blank rather than null.
            OutputName = m_Model.SelectedEntry != null ? m_Model.SelectedEntry.Name : string.Empty;
        }

        public ProcessModel SelectedProcess
        {
            get => m_Model.SelectedProcess;
            set
            {
                if (m_Model.SelectedProcess == value)
                    return;

                m_Model.SelectedProcess = value;
                // Raising the change here also re-runs UpdateErrors through the constructor's
                // subscription; for example, choosing a process when an entry is already set
                // clears HasErrors.
                RaisePropertyChanged();
            }
        }

        public string OutputName
        {
            get => m_OutputName;
            set
            {
                if (m_OutputName != value)
                {
                    m_OutputName = value;
                    RaisePropertyChanged();
                }
            }
        }

        public string ConnectedProcessLabel
        {
            get
            {
                // Output and Input pick resource strings; any other direction value falls back to
                // a fixed English message instead of throwing.
                switch (m_Model.Direction)
                {
                    case SpecificationDirection.Output:
                        return Resources.ConnectedProcessLabelSpecificationDirectionToOutput;
                    case SpecificationDirection.Input:
                        return Resources.ConnectedProcessLabelSpecificationDirectionToInput;
                    default:
                        return "Invalid Difference Model, unknown direction.";
                }
            }
        }

        public string EntryLabel
        {
            get
            {
                switch (m_Model.Direction)
                {
                    case SpecificationDirection.Output:
                        return Resources.DifferenceProcessOperationTargetEntryLabelTextToOutput;
                    case SpecificationDirection.Input:
                        return Resources.DifferenceProcessOperationTargetEntryLabelTextToInput;
                    default:
                        return "Invalid Difference Model, unknown direction.";
                }
            }
        }

        void SelectEntry(object obj)
        {
            // The selection changes only when the service reports success; on false, for example
            // when the user cancels, the current entry stays as it was.
            if (ProcessOperationsViewService.TrySelectEntry(m_Model.ModelId, out IEntry newMainEntry))
            {
                SelectedEntry = newMainEntry;
            }
        }

        public override bool CanSave()
        {
            // Reads SelectedEntry.Id and SelectedProcess.Id, so both must be set; a null selection
            // throws NullReferenceException. That is the same condition that HasErrors reports.
            DifferenceConfiguration configuration = new DifferenceConfiguration(m_Model.ModelId, m_Model.ProcessId
                , m_Model.SelectedEntry.Id, m_Model.SelectedProcess.Id, m_Model.Direction);
            return ProcessOperationsViewService.CanSave(configuration, m_Model);
        }

        public override void Save()
        {
            // Builds the same configuration as CanSave, so the check and the save use identical
            // input.
            DifferenceConfiguration configuration = new DifferenceConfiguration(m_Model.ModelId, m_Model.ProcessId
                , m_Model.SelectedEntry.Id, m_Model.SelectedProcess.Id, m_Model.Direction);

            ProcessOperationsViewService.Save(configuration, m_Model);
        }

        void UpdateErrors()
        {
            // For example, an entry that is chosen with no process selected yet gives true, and
            // once both are set it gives false.
            HasErrors = SelectedEntry == null || SelectedProcess == null;
        }
    }
}
