/*
 * WPF content control for the automatic operation. The configuration constructor creates the view
 * model, uses it as DataContext and keeps it, delegating HasErrors, CanSaveChanges and SaveChanges
 * to it. The view model's ErrorsChanged events are raised again with the view as sender.
 * AutomaticViewBuilder wraps the container factory so callers receive the view as an
 * IProcessOperationContentControl.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.UI.Advanced.Wpf;
using Vellalia.eSankey.Calculation.UI.Advanced.Wpf.Controls;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Automatic
{
    /// <summary>
    /// Interaction logic for AutomaticView.xaml
    /// </summary>
    internal partial class AutomaticView : UserControl, IProcessOperationContentControl
    {
        /// <summary>
        /// Set only by the configuration constructor; the parameterless one leaves it null, so the
        /// delegating members need the configuration constructor to have run.
        /// </summary>
        readonly AutomaticViewModel m_ViewModel;

        /// <summary>
        /// InitializeComponent must run before the DataContext is assigned, which the chained
        /// this() call ensures.
        /// </summary>
        public AutomaticView()
        {
            InitializeComponent();
        }

        public AutomaticView(ProcessOperationConfiguration configuration, Func<ProcessOperationConfiguration, AutomaticViewModel> viewModelFactory)
            :this()
        {
            if (configuration == null)
                throw new ArgumentNullException(nameof(configuration));
            if (viewModelFactory == null)
                throw new ArgumentNullException(nameof(viewModelFactory));

            var viewModel = viewModelFactory(configuration);

            DataContext = viewModel;
            m_ViewModel = viewModel;
            // Forwards each error change, replacing the sender with this view so listeners see the
            // control rather than the view model.
            viewModel.ErrorsChanged += (sender, args) => OnErrorsChanged(args);
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public bool HasErrors => m_ViewModel.HasErrors;

        public bool CanSaveChanges()
        {
            return m_ViewModel.CanSave();
        }

        public void SaveChanges()
        {
            m_ViewModel.Save();
        }

        public System.Collections.IEnumerable GetErrors(string propertyName)
        {
            // No per-property error details are exposed; only HasErrors reports the error state.
            return null;
        }

        void OnErrorsChanged(DataErrorsChangedEventArgs args)
        {
            // Does nothing when there are no subscribers.
            ErrorsChanged?.Invoke(this, args);
        }
    }

    [IoC]
    internal class AutomaticViewBuilder : IProcessOperationViewBuilder
    {
        readonly Func<ProcessOperationConfiguration, AutomaticView> m_Factory;

        public AutomaticViewBuilder(Func<ProcessOperationConfiguration, AutomaticView> factory)
        {
            if (factory == null)
                throw new ArgumentNullException(nameof(factory));

            m_Factory = factory;
        }

        /// <summary>
        /// The configuration is checked before the factory is called, so a null configuration fails
        /// here rather than inside view creation.
        /// </summary>
        public IProcessOperationContentControl Create(ProcessOperationConfiguration configuration)
        {
            if (configuration == null)
                throw new ArgumentNullException(nameof(configuration));

            return m_Factory(configuration);
        }
    }
}
