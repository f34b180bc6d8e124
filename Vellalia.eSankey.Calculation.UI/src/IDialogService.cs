using System;
#if WPF
using System.Windows;
#endif
using System.Windows.Forms;

namespace Vellalia.eSankey.Calculation.UI
{
  public interface IDialogService
  {
#if WPF
    /// <summary>
    /// Returns the WPF dialog result. Null means the window closed without a result being set.
    /// </summary>
    bool? ShowDialog<T>(Func<T> viewFactory) where T : Window;
#endif
    /// <summary>
    /// Returns the raw WinForms result. ToNullableBool folds it into true or false.
    /// </summary>
    DialogResult ShowWinFormsDialog<T>(Func<T> viewFactory) where T : Form;
    void ShowInfo(string message, string caption = "");
    void ShowError(string message, string caption = "");
    void ShowWarning(string message, string caption = "");
    /// <summary>
    /// Returns true only when the user answers yes.
    /// </summary>
    bool AskYesNo(string message, string caption = "");
  }
}
