/*
 * Backs the options dialog: loads the model's options through the repository, keeps the OK
 * button's enabled state in step with the options' validation errors, and on close saves when
 * asked and sets the window's dialog result. CloseCommand takes a Tuple of the window and a save
 * flag.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Vellalia.eSankey.Calculation.UI.Advanced.Wpf;
using JetBrains.Annotations;
using Prism.Commands;

namespace Vellalia.eSankey.Calculation.UI.Options
{
    class OptionsDialogViewModel : ViewModelBase
    {
        private readonly IOptionsModelRepository m_OptionsModelRepository;
        private bool m_OkButtonEnabled = true;

        public OptionsDialogViewModel(IOptionsModelRepository optionsModelRepository,
                                      [NotNull] ModelId modelId)
        {
            if (optionsModelRepository == null)
            {
                throw new ArgumentNullException(nameof(optionsModelRepository));
            }

            if (modelId == null)
            {
                throw new ArgumentNullException(nameof(modelId));
            }

            m_OptionsModelRepository = optionsModelRepository;
            Options = m_OptionsModelRepository.Get(modelId);
            // Whenever the options report a change in errors, OK is enabled only while HasErrors
            // is false.
            Options.ErrorsChanged += Options_ErrorsChanged;

            CloseCommand = new DelegateCommand<Tuple<Window, bool>>(CloseOptions);
        }

        public DelegateCommand<Tuple<Window, bool>> CloseCommand { get; }

        public bool OkButtonEnabled
        {
            get
            {
                return m_OkButtonEnabled;
            }
            set
            {
                if (m_OkButtonEnabled != value)
                {
                    m_OkButtonEnabled = value;
                    // Bindings are notified only on a real change.
                    RaisePropertyChanged(nameof(OkButtonEnabled));
                }
            }
        }

        public OptionsModel Options { get; }

        private void CloseOptions(Tuple<Window, bool> parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            bool save = parameter.Item2;
            // Unsubscribes whether or not the dialog saves, so the options object no longer
            // references this view model after closing.
            Options.ErrorsChanged -= Options_ErrorsChanged;

            if (save)
            {
                m_OptionsModelRepository.Save(Options);
            }

            Window window = parameter.Item1;

            if (window != null)
            {
                // Setting DialogResult on a window shown modally closes it and makes ShowDialog
                // return this flag.
                window.DialogResult = save;
            }
        }

        private void Options_ErrorsChanged(object sender, DataErrorsChangedEventArgs e)
        {
            OkButtonEnabled = !Options.HasErrors;
        }
    }
}
