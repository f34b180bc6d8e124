/*
 * Code-behind for the options dialog: the parameterless constructor loads the XAML and passes the
 * window to HelpDisabledDialogHelper.Bind, and the model constructor runs that first, then
 * installs the view model the factory builds for the model id as DataContext.
 */
using System;
using Vellalia.eSankey.Calculation.UI.Advanced.Wpf;
using JetBrains.Annotations;

namespace Vellalia.eSankey.Calculation.UI.Options
{
    /// <summary>
    /// Interaction logic for OptionsDialog.xaml
    /// </summary>
    partial class OptionsDialog
    {
        public OptionsDialog()
        {
            InitializeComponent();
            HelpDisabledDialogHelper.Bind(this);
        }

        [ContractAnnotation("modelId:null, viewModelFactory:null => halt")]
        public OptionsDialog(ModelId modelId, [NotNull] Func<ModelId, OptionsDialogViewModel> viewModelFactory)
            : this()
        {
            if (viewModelFactory == null)
            {
                throw new ArgumentNullException(nameof(viewModelFactory));
            }

            DataContext = viewModelFactory.Invoke(modelId);
        }
    }
}
