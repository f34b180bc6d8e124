/*
 * Implements a command that lists each argument parameter as an "Id: Value" line in a modal
 * message box and then reports success; with no parameters the box is shown empty.
 */
using System;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.WinForms.Internal.Properties;


namespace Ixvivex.UI.WinForms.Internal.UA.Commands
{
  [ExecutableDescription(typeof(Resources), nameof(Resources.ShowFileInformationCommandDescription))]
  sealed class ShowFileInformationCommand :
    IExecutable
  {
    public IExecutionResult Execute(IExecutionArguments arguments)
    {
      var showData = String.Empty;


      foreach (var parameter in arguments.Parameters)
        showData += parameter.Id + ": " + parameter.Value + "\n";

      MessageBox.Show(
        showData,
        Resources.ShowFileInformationTitle, MessageBoxButtons.OK);


      return ExecutionResult.CreateSuccess();
    }
  }
}
