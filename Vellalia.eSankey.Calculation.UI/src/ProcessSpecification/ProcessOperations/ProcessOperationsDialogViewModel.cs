/*
 * Runs the dialog where the user picks a process operation for one process and edits its settings.
 * On construction it loads the available operation type models. It selects the operation already
 * stored for the process, or the first one if none is stored, and then applies the process's
 * stored direction. Each change of selection or direction revalidates the chosen operation, gets a
 * new content control for it from the view service and raises the dependent properties again. The
 * OK button depends on the validation severity and the content control's error state. A search box
 * narrows the list by name prefix.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Input;
using Vellalia.eSankey.Calculation.DomainModel;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.eSankey.Calculation.UI.Advanced.Wpf;
using Vellalia.eSankey.Calculation.UI.Properties;
using Vellalia.Feedback.Telemetry;
using Prism.Commands;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations
{
    internal class ProcessOperationsDialogViewModel : ViewModelBase
    {
        /// <summary>
        /// The process the dialog was opened for; its model and process ids go into every service
        /// and repository call.
        /// </summary>
        private readonly ProcessInfo m_Configuration;
        private readonly IProcessOperationsViewService m_ProcessOperationsViewService;
        private readonly IProcessOperationsService m_ProcessOperationsService;
        private readonly IProcessRepository m_ProcessRepository;
        private IProcessOperationContentControl m_ProcessOperationContentControl;
        private IEnumerable<ProcessOperationTypeModel> m_TypeModels;
        private string m_SearchInput;
        private ProcessOperationTypeModel m_SelectedOperation;
        private bool m_OkButtonEnabled;
        private SpecificationDirection m_Direction;
        /// <summary>
        /// Null until Title is first read; then it holds the computed title for the life of the
        /// view model.
        /// </summary>
        private string m_LazyTitle;

        /// <summary>
        /// The order of steps matters. The operations must be loaded before a selection can be
        /// picked from them. Setting the selection builds a content control using the default
        /// direction, and the stored direction is applied only afterwards.
        /// </summary>
        public ProcessOperationsDialogViewModel(
            ProcessInfo configuration,
            IProcessOperationsViewService processOperationsViewService,
            IShowProcessSpecification showProcessSpecification,
            ITelemetryTracker telemetryTracker,
            IProcessOperationsService processOperationsService,
            IProcessRepository processRepository)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }
            if (processOperationsViewService == null)
            {
                throw new ArgumentNullException(nameof(processOperationsViewService));
            }
            if (showProcessSpecification == null)
            {
                throw new ArgumentNullException(nameof(showProcessSpecification));
            }
            if (telemetryTracker == null)
            {
                throw new ArgumentNullException(nameof(telemetryTracker));
            }
            if (processRepository == null)
            {
                throw new ArgumentNullException(nameof(processRepository));
            }

            m_Configuration = configuration;
            m_ProcessOperationsViewService = processOperationsViewService;
            m_ProcessOperationsService = processOperationsService;
            m_ProcessRepository = processRepository;
            SearchFieldKeyUpCommand = new DelegateCommand<object>(OnSearchBoxKeyEntered);
            CloseCommand = new ProcessOperationsDialogCloseCommand(this, telemetryTracker);
            ToAdvancedCommand = new ProcessOperationsDialogToAdvancedCommand(showProcessSpecification, m_Configuration, telemetryTracker);
            ListViewSelectionChangedCommand = new ProcessOperationsDialogTrackSelectedOperationChangedCommand(telemetryTracker);

            InitializeProcessOperations(configuration);
            // First throws InvalidOperationException when no operations were loaded, or when the
            // stored operation's id is not among them.
            SelectedOperation = m_ProcessOperationsService.TryGetProcessOperationForProcess(configuration, out ProcessOperation currentOperation)
                ? ProcessOperations
                    .First(s => s.Id == currentOperation.Id)
                : ProcessOperations
                    .First();

            // If the service reports a direction that differs from the current one, the Direction
            // setter rebuilds the content control for it. If the service reports nothing, the
            // default direction stays.
            InitializeDirectionForProcess();
        }

        private void InitializeProcessOperations(ProcessInfo configuration)
        {
            m_TypeModels = m_ProcessOperationsViewService.GetProcessOperations(configuration);
            // Replaces the list contents in place, so bindings to SearchResults keep the same
            // collection instance.
            this.SearchResults.Clear();
            foreach (var item in m_TypeModels)
            {
                this.SearchResults.Add(item);
            }
        }

        public ObservableCollection<ProcessOperationTypeModel> SearchResults { get; } = new ObservableCollection<ProcessOperationTypeModel>();

        [DataMember]
        public ICommand ToAdvancedCommand { get; }

        [DataMember]
        public DelegateCommand<Tuple<Window, bool>> CloseCommand { get; }

        [DataMember]
        public bool OkButtonEnabled
        {
            get => m_OkButtonEnabled;
            set
            {
                if (m_OkButtonEnabled != value)
                {
                    m_OkButtonEnabled = value;
                    base.RaisePropertyChanged(nameof(OkButtonEnabled));
                }
            }
        }

        [DataMember]
        public IProcessOperationContentControl ProcessOperationContentControl
        {
            get => m_ProcessOperationContentControl;
            set
            {
                // Unsubscribes from the old control before the switch, so a replaced control can
                // no longer change the OK button state.
                if (!ReferenceEquals(m_ProcessOperationContentControl, value))
                {
                    if (m_ProcessOperationContentControl != null)
                    {
                        m_ProcessOperationContentControl.ErrorsChanged -= ContentControlErrorsChanged;
                    }
                    m_ProcessOperationContentControl = value;
                    if (m_ProcessOperationContentControl != null)
                    {
                        m_ProcessOperationContentControl.ErrorsChanged += ContentControlErrorsChanged;
                    }

                    // Recomputes the OK state for the new control. This reads
                    // ValidationResultForSelectedOperation, which DisplayContentControl sets
                    // before it assigns this property.
                    RefreshOkButtonEnablement();

                    base.RaisePropertyChanged(nameof(ProcessOperationContentControl));
                }
            }
        }

        public ICommand SearchFieldKeyUpCommand { get; }

        public string SearchInput
        {
            get => m_SearchInput;
            set
            {
                if(this.m_SearchInput != value)
                {
                    this.m_SearchInput = value;
                    this.RaisePropertyChanged(nameof(this.SearchInput));
                }
            }
        }
        [DataMember]
        public IEnumerable<ProcessOperationTypeModel> ProcessOperations => m_TypeModels;

        /// <summary>
        /// Which (all-input vs. all-output) balance type is the configured process.
        /// This enables different settings for Process Operations by direction.
        /// </summary>
        public SpecificationDirection Direction
        {
            get => m_Direction;
            set
            {
                // Rebuilds the content control and validation first, then pushes the new direction
                // into every type model so their images and descriptions follow.
                if (m_Direction != value)
                {
                    m_Direction = value;
                    RaisePropertyChanged(nameof(Direction));
                    OnSelectedOperationChanged();

                    OnDirectionChanged();
                }
            }
        }

        public ProcessOperationTypeModel SelectedOperation
        {
            get => m_SelectedOperation;
            set
            {
                if (!ReferenceEquals(m_SelectedOperation, value))
                {
                    m_SelectedOperation = value;
                    base.RaisePropertyChanged(nameof(SelectedOperation));
                    OnSelectedOperationChanged();
                }
            }
        }

        public ICommand ListViewSelectionChangedCommand { get; }

        public bool IsProcessOperationSelected => SelectedOperation != null;

        public bool ShowNoOperationSelectedHint => SelectedOperation == null;

        private ValidationResult ValidationResultForSelectedOperation { get; set; }

        /// <summary>
        /// False when nothing is selected. Otherwise it is true for any severity except Ok, and
        /// also when no validation result exists yet.
        /// </summary>
        public bool ValidationForSelectedOperationDidNotSucceed => !IsProcessOperationSelected 
                                                                        ? false 
                                                                        : ValidationResultForSelectedOperation?.Severity != ValidationSeverity.Ok;
        public string SelectedOperationValidationText => ValidationResultForSelectedOperation?.Message;

        public string SelectedOperationValidationImage
        {
            get
            {
                // Maps Ok, Warning and CriticalError to status images; any other severity throws
                // ArgumentOutOfRangeException.
                switch (ValidationResultForSelectedOperation.Severity)
                {
                    case ValidationSeverity.Ok:
                        return "../../Resources/Images/StatusOK_32x.png";
                    case ValidationSeverity.Warning:
                        return "../../Resources/Images/StatusWarning_32x.png";
                    case ValidationSeverity.CriticalError:
                        return "../../Resources/Images/StatusCriticalError_32x.png";
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public bool AdvancedCalculationEnabled => global::Vellalia.eSankey.Calculation.Properties.Settings.Default.AdvancedCalculation;

        public string Title
        {
            get
            {
                if (m_LazyTitle != null)
                {
                    return m_LazyTitle;
                }

                // Appends " - " and the process name when the repository finds the process and its
                // name is not empty; otherwise the title is the resource text alone.
                m_LazyTitle = m_ProcessRepository.TryGetProcess(m_Configuration.ModelId, m_Configuration.ProcessId, out var process) && !string.IsNullOrEmpty(process.Name) 
                    ? $"{Properties.Resources.ProcessOperationsTitle} - {process.Name}" 
                    : $"{Properties.Resources.ProcessOperationsTitle}";
                return m_LazyTitle;
            }
        }

        private void OnDirectionChanged()
        {
            foreach (var processOperationTypeModel in m_TypeModels)
            {
                // A type model with no payload for this direction keeps its current image and
                // description.
                processOperationTypeModel.SetDirection(this.Direction);
            }
        }

        private void InitializeDirectionForProcess()
        {
            if (m_ProcessOperationsService.TryGetDirectionForProcess(m_Configuration, out var direction))
            {
                Direction = direction;
            }
        }

        private void OnSearchBoxKeyEntered(object obj)
        {
            // An empty search shows every model; otherwise it keeps names that start with the
            // input, ignoring case under the current culture. ToArray fixes the filtered result,
            // so the Where is not run again on each enumeration below.
            IEnumerable<ProcessOperationTypeModel> processOperationTypeModels = 
                string.IsNullOrEmpty(SearchInput)
                    ? m_TypeModels
                    : m_TypeModels.Where(x => x.Name.StartsWith(SearchInput,StringComparison.CurrentCultureIgnoreCase)).ToArray();

            // Rebuilds SearchResults only when its contents differ, either in count or in
            // membership, so an unchanged result does not reset the list view.
            if (this.SearchResults.Count != processOperationTypeModels.Count() || (this.SearchResults.Intersect(processOperationTypeModels).Count() != this.SearchResults.Count))
            {
                this.SearchResults.Clear();
                foreach (var processOperationTypeModel in processOperationTypeModels)
                {
                    this.SearchResults.Add(processOperationTypeModel);
                }
            }

        }

        private void DisplayContentControl()
        {
            if (SelectedOperation != null)
            {
                // Validation runs before the control is assigned because the
                // ProcessOperationContentControl setter calls RefreshOkButtonEnablement, which
                // reads this result.
                this.ValidationResultForSelectedOperation = m_ProcessOperationsService.Validate(SelectedOperation.Id, m_Configuration, Direction);
                // Every call builds a fresh control for the current selection and direction, even
                // when only the direction changed.
                ProcessOperationContentControl = m_ProcessOperationsViewService.CreateControl(
                    SelectedOperation.Id,
                    new ProcessOperationConfiguration(m_Configuration, Direction)
                );
            }
            else
            {
                ProcessOperationContentControl = null;
            }
        }

        /// <summary>
        /// Fires whenever the content control's errors change, so the OK button tracks the user's
        /// edits live.
        /// </summary>
        private void ContentControlErrorsChanged(object sender, DataErrorsChangedEventArgs e)
        {
            this.RefreshOkButtonEnablement();
        }

        private void RefreshOkButtonEnablement()
        {
            // OK needs a validation result below CriticalError, a content control and no errors
            // reported by that control; warnings alone still allow OK.
            this.OkButtonEnabled = ValidationResultForSelectedOperation.Severity != ValidationSeverity.CriticalError
                                        && m_ProcessOperationContentControl != null 
                                        && !m_ProcessOperationContentControl.HasErrors;
        }

        private void OnSelectedOperationChanged()
        {
            DisplayContentControl();
            // Raises Direction and SelectedOperation again along with the derived properties, so
            // all bindings refresh whichever of the two setters caused the change.
            RaisePropertyChanged(nameof(Direction));
            RaisePropertyChanged(nameof(SelectedOperation));
            RaisePropertyChanged(nameof(IsProcessOperationSelected));
            RaisePropertyChanged(nameof(ShowNoOperationSelectedHint));
            RaisePropertyChanged(nameof(ValidationForSelectedOperationDidNotSucceed));
            RaisePropertyChanged(nameof(SelectedOperationValidationText));
            RaisePropertyChanged(nameof(SelectedOperationValidationImage));
        }
    }
}
