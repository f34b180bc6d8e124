/*
 * Window that shows a model's log. The parameterless constructor loads the XAML and binds the
 * help-disabled behaviour, and the other constructor chains to it and then sets the DataContext to
 * a view model built for the given model id.
 */
using System;
using System.Windows;
using Vellalia.eSankey.Calculation.UI.Advanced.Wpf;

namespace Vellalia.eSankey.Calculation.UI.Log
{
    /// <summary>
    /// Interaction logic for LogDialog.xaml
    /// </summary>
    internal partial class LogDialog : Window
    {
        public LogDialog()
        {
            InitializeComponent();
            HelpDisabledDialogHelper.Bind(this);
        }

        public LogDialog(ModelId modelId, Func<ModelId, LogDialogViewModel> viewModelFactory)
        :this()
        {
            if (viewModelFactory == null)
                throw new ArgumentNullException(nameof(viewModelFactory));

            // This runs after InitializeComponent, because this() executes first, so bindings see
            // the view model once it is assigned.
            DataContext = viewModelFactory(modelId);
        }
    }
}
