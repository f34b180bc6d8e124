using System;
using System.Windows.Forms;

using Ixvivex.UI.WinForms.Utilities.DialogControls;

namespace Ixvivex.UI.Workbench.Internal
{
    /// <summary>
    /// Shows exceptions that reached the workbench to the user in the exception dialog, which lets
    /// the user save a report, continue or close the application.
    /// </summary>
    internal static class GlobalExceptionHandler
    {
        public static void HandleException(Exception exception)
        {
            using (ExceptionDialog dialog = new ExceptionDialog(Application.ProductName, string.Empty, exception))
            {
                dialog.ShowDialog();
            }
        }
    }
}
