/*
 * View model for the log dialog. It loads the model's log once, in the constructor, and its close
 * command takes a (window, result) tuple and sets that window's DialogResult.
 */
using System;
using System.Runtime.Serialization;
using System.Windows;
using Vellalia.eSankey.Calculation.UI.Advanced.Wpf;
using Prism.Commands;

namespace Vellalia.eSankey.Calculation.UI.Log
{
    internal class LogDialogViewModel : ViewModelBase
    {
        public LogDialogViewModel(ILogModelRepository logModelRepository, ModelId modelId)
        {
            if (logModelRepository == null)
                throw new ArgumentNullException(nameof(logModelRepository));
            if (modelId == null)
                throw new ArgumentNullException(nameof(modelId));

            // The command parameter carries the window itself, so the view model closes the dialog
            // without holding a reference to it.
            CloseCommand = new DelegateCommand<Tuple<Window, bool>>(CloseDialog);
            // The log is read once and is not refreshed while the dialog stays open.
            Log = logModelRepository.Get(modelId);
        }

        [DataMember]
        public DelegateCommand<Tuple<Window, bool>> CloseCommand { get; }

        public LogModel Log { get; }

        void CloseDialog(Tuple<Window, bool> parameter)
        {
            if (parameter == null)
                throw new ArgumentNullException(nameof(parameter));

            var window = parameter.Item1;
            var dialogResult = parameter.Item2;
            // On a window opened with ShowDialog, setting DialogResult also closes it.
            window.DialogResult = dialogResult;
        }
    }
}
