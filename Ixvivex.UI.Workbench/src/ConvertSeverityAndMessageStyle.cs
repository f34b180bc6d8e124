/*
 * Maps a severity to a message dialog style by testing thresholds from the most severe level down
 * to the mildest.
 */
namespace Ixvivex.UI.Workbench {
  using System;
  using Ixvivex.UI.Dialogs;
  using Ixvivex.Core.Runtime;

  public static class ConvertSeverityAndMessageStyle {

    public static MessageDialogStyle Convert(Severity severity) {
      // The order of the tests matters, because the first one that passes decides the result. A
      // severity that passes both the Error and the Warning tests gets the Error style.
      if (severity.HasEqualOrWorseLevelThan(Severity.Error)) {
        return MessageDialogStyle.Error;
      } else if (severity.HasEqualOrWorseLevelThan(Severity.Warning)) {
        return MessageDialogStyle.Warning;
      } else if (severity.HasEqualOrWorseLevelThan(Severity.Info)) {
        return MessageDialogStyle.Information;
      } else if (severity.HasEqualOrWorseLevelThan(Severity.Question)) {
        return MessageDialogStyle.Question;
      } else {
        // Reached only when the severity passes none of the four tests.
        return MessageDialogStyle.None;
      }
    }
  }
}
