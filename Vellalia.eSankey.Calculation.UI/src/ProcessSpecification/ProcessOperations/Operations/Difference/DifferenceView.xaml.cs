/*
 * WPF content control for the difference operation, built the same way as the automatic view. Its
 * configuration constructor creates the view model, binds it as DataContext and delegates
 * HasErrors, CanSaveChanges and SaveChanges to it. It also re-raises the view model's
 * ErrorsChanged with itself as sender. DifferenceViewBuilder hands views out through
 * IProcessOperationContentControl.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Controls;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Difference;
using Vellalia.eSankey.Calculation.UI.Advanced.Wpf.Controls;
using Vellalia.eSankey.Calculation.UI.Values.Application;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Difference
{
    /// <summary>
    /// Interaction logic for DifferenceView.xaml
    /// </summary>
    internal partial class DifferenceView : UserControl, IProcessOperationContentControl
    {
        /// <summary>
        /// Assigned only by the configuration constructor; after the parameterless constructor it
        /// is null, and HasErrors, CanSaveChanges and SaveChanges would throw.
        /// </summary>
        readonly DifferenceViewModel m_ViewModel;

        public DifferenceView()
        {
            // Loads the XAML; the configuration constructor chains here first, so its DataContext
            // assignment comes after the controls exist.
            InitializeComponent();
        }

        public DifferenceView(ProcessOperationConfiguration configuration, Func<ProcessOperationConfiguration, DifferenceViewModel> viewModelFactory)
            : this()
        {
            if (configuration == null)
                throw new ArgumentNullException(nameof(configuration));
            if (viewModelFactory == null)
                throw new ArgumentNullException(nameof(viewModelFactory));

            var viewModel = viewModelFactory(configuration);

            DataContext = viewModel;
            m_ViewModel = viewModel;
            // The lambda drops the original sender and re-raises the event from this view.
            viewModel.ErrorsChanged += (sender, args) => OnErrorsChanged(args);
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public bool HasErrors => m_ViewModel.HasErrors;

        public bool CanSaveChanges()
        {
            // Whether saving is allowed is decided entirely by the view model and the service
            // behind it.
            return m_ViewModel.CanSave();
        }

        public void SaveChanges()
        {
            m_ViewModel.Save();
        }

        public IEnumerable GetErrors(string propertyName)
        {
            // Returns null for every property name; error state reaches the host only through
            // HasErrors and ErrorsChanged.
            return null;
        }

        void OnErrorsChanged(DataErrorsChangedEventArgs args)
        {
            // Does nothing when there are no subscribers.
            ErrorsChanged?.Invoke(this, args);
        }
    }

    [IoC]
    internal class DifferenceViewBuilder : IProcessOperationViewBuilder
    {
        readonly Func<ProcessOperationConfiguration, DifferenceView> m_Factory;

        public DifferenceViewBuilder(Func<ProcessOperationConfiguration, DifferenceView> factory)
        {
            if (factory == null)
                throw new ArgumentNullException(nameof(factory));

            m_Factory = factory;
        }

        /// <summary>
        /// Each call builds a new view and view model for the given configuration.
        /// </summary>
        public IProcessOperationContentControl Create(ProcessOperationConfiguration configuration)
        {
            if (configuration == null)
                throw new ArgumentNullException(nameof(configuration));

            return m_Factory(configuration);
        }
    }
}
