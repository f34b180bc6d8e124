using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.UI.Workbench.Internal.Resources;

namespace Ixvivex.UI.Workbench.Internal.Commands
{
   /// <summary>
   /// A command that closes the workbench as the user closes its window, so a confirmation or a
   /// closing handler may still cancel the close.
   /// </summary>
   [ExecutableDescription(typeof(Messages), "CloseWorkbenchCommandDescription")]
   [SupportsUndoRedo(false)]
   internal sealed class CloseWorkbenchCommand : IExecutable
   {
      private readonly IWorkbench m_Workbench;

      #region C'tor

      public CloseWorkbenchCommand (IWorkbench workbench)
      {
         m_Workbench = workbench;
      }

      #endregion

      #region IExecutable Members

      public IExecutionResult Execute (IExecutionArguments arguments)
      {
         m_Workbench.Close(false);
         return ExecutionResult.CreateSuccess();
      }

      #endregion
   }
}
