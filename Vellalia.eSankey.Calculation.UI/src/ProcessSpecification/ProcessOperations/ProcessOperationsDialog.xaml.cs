/*
 * WPF window for process operations, whose data context is a view model that an injected factory
 * builds from the process info. The parameterless constructor loads the XAML and binds the
 * help-disabled helper. The second constructor chains to it, so the window is fully initialized
 * before its arguments are checked and the view model is attached. The window also exposes its
 * native handle through IWin32Window.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.UI.Advanced;
using Vellalia.eSankey.Calculation.UI.Help;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations
{
    /// <summary>
    /// Interaction logic for ProcessOperationsDialog.xaml
    /// </summary>
    internal partial class ProcessOperationsDialog : Window, IWin32Window
    {
        /// <summary>
        /// Id and DialogName carry the same text, one wrapped as a DialogId and one as a plain
        /// constant.
        /// </summary>
        internal static readonly DialogId Id = new DialogId("ProcessOperations");
        internal const string DialogName = "ProcessOperations";

        public ProcessOperationsDialog()
        {
            InitializeComponent();

            HelpDisabledDialogHelper.Bind(this);
        }

        public ProcessOperationsDialog(
            ProcessInfo configuration, Func<ProcessInfo, ProcessOperationsDialogViewModel> viewModelFactory) : this()
        {
            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }
            if (viewModelFactory == null)
            {
                throw new ArgumentNullException("viewModelFactory");
            }

            var viewModel = viewModelFactory.Invoke(configuration); 
            DataContext = viewModel;
        }

        public IntPtr Handle
        {
            get
            {
                // A new interop helper is created on each read, and the handle stays zero until
                // the native window has been created.
                return new WindowInteropHelper(this).Handle;
            }
        }
    }
}
