/*
 * Folds a WinForms DialogResult into a bool?: OK, Retry and Yes give true, and every other value
 * gives false, never null.
 */
using System.Windows.Forms;

namespace Vellalia.eSankey.Calculation.UI.Advanced {
  public static class Extensions {
    public static bool? ToNullableBool(this DialogResult result) {
      switch (result) {
        case DialogResult.OK:
        case DialogResult.Retry:
        case DialogResult.Yes:
          return true;
      }

      return false;
    }
  }
}
