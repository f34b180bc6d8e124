/*
 * View model for the SI units dialog: it fetches the units model once from the provider at
 * construction and exposes a close command that sets the dialog result on a window.
 */
using System;
using System.Runtime.Serialization;
using System.Windows;
using Vellalia.eSankey.Calculation.UI.Advanced.Wpf;
using Prism.Commands;

namespace Vellalia.eSankey.Calculation.UI.SiUnits
{
    internal class SiUnitsDialogViewModel : ViewModelBase
    {
        [DataMember]
        public DelegateCommand<Tuple<Window, bool>> CloseCommand { get; }
        public SiUnitsModel SiUnits { get; }

        public SiUnitsDialogViewModel(ISiUnitsProvider unitsProvider)
        {
            CloseCommand = new DelegateCommand<Tuple<Window, bool>>(CloseDialog);

            SiUnits = unitsProvider.GetSiUnitsModel();
        }

        private void CloseDialog(Tuple<Window, bool> parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            var dialog = parameter.Item1;
            var result = parameter.Item2;
            // Setting DialogResult on a window shown modally closes it with that result; e.g.
            // (window, true) closes it as accepted.
            dialog.DialogResult = result;
        }
    }
}
