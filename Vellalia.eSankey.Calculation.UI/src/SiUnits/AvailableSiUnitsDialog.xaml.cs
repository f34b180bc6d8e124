/*
 * Code-behind for the SI units dialog; the factory constructor runs the plain one first, then sets
 * a new view model from the factory as DataContext.
 */
using System;
namespace Vellalia.eSankey.Calculation.UI.SiUnits
{
    internal partial class AvailableSiUnitsDialog
    {
        public AvailableSiUnitsDialog()
        {
            InitializeComponent();

            HelpDisabledDialogHelper.Bind(this);
        }

        public AvailableSiUnitsDialog(Func<SiUnitsDialogViewModel> viewModelFactory) : this()
        {
            DataContext = viewModelFactory();
        }
    }
}
