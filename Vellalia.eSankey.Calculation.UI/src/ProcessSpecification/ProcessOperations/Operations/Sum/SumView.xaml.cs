/*
 * WPF control for a sum operation. It builds its view model through a factory, binds it as
 * DataContext, and passes error state, save checks, saving and error-change events through to that
 * view model.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Controls;
using Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Sum
{
    internal partial class SumView : UserControl, IProcessOperationContentControl
    {
        private readonly SumViewModel m_ViewModel;

        /// <summary>
        /// Only loads the XAML; m_ViewModel stays unset, so HasErrors, CanSaveChanges and
        /// SaveChanges need the other constructor.
        /// </summary>
        public SumView()
        {
            InitializeComponent();
        }

        public SumView(ProcessOperationConfiguration configuration, Func<ProcessOperationConfiguration, SumViewModel> viewModelFactory) : this()
        {
            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }
            if (viewModelFactory == null)
            {
                throw new ArgumentNullException(nameof(viewModelFactory));
            }

            var viewModel = viewModelFactory(configuration);
            DataContext = viewModel;
            m_ViewModel = viewModel;
            // Re-raises the view model's events with the control as sender, so the host sees the
            // control as their source.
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

        /// <summary>
        /// Per-property messages are not given; callers rely on HasErrors alone.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            return null;
        }

        private void OnErrorsChanged(DataErrorsChangedEventArgs args)
        {
            ErrorsChanged?.Invoke(this, args);
        }
    }
}
