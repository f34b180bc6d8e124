/*
 * Code-behind for the time frame dialog: the parameterless constructor loads the XAML and hands
 * the window to HelpDisabledDialogHelper.Bind, and the model constructor runs it first, then sets
 * DataContext to the view model the factory builds for the model id.
 */
using System;
using JetBrains.Annotations;

namespace Vellalia.eSankey.Calculation.UI.TimeFrame
{
    /// <summary>
    /// Interaction logic for TimeFrameDialog.xaml
    /// </summary>
    partial class TimeFrameDialog
    {
        public TimeFrameDialog()
        {
            InitializeComponent();
            HelpDisabledDialogHelper.Bind(this);
        }

        [ContractAnnotation("modelId:null, viewModelFactory:null => halt")]
        public TimeFrameDialog([NotNull] ModelId modelId, [NotNull] Func<ModelId, TimeFrameDialogViewModel> viewModelFactory)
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
