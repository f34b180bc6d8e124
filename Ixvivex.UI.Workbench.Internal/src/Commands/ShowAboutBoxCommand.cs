/*
 * Creates a new about box on each run, shows it with ShowDialog, and returns success however the
 * box is closed.
 */
using Ixvivex.Core.Runtime;

namespace Ixvivex.UI.Workbench.Internal.Commands
{
   /// <summary>
   /// A command for showing the about box.
   /// </summary>
   [ExecutableDescription(typeof(Resources.Messages), "ShowAboutBoxCommandDescription")]
   internal class ShowAboutBoxCommand : IExecutable
   {
      #region IExecutable Members

      public IExecutionResult Execute (IExecutionArguments arguments)
      {
         AboutBox dialog = new AboutBox();
         dialog.ShowDialog();
         return ExecutionResult.CreateSuccess();
      }

      #endregion
   }
}
