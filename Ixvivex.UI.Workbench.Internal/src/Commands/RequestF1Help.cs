/*
 * Activates the help manager for the F1 help context type, passing the execution parameters on
 * unchanged. It reports success once Activate returns, and what help appears is left to the help
 * manager.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.UI.UA.Help;
using Ixvivex.UI.Workbench.Internal.Resources;

namespace Ixvivex.UI.Workbench.Internal.Commands
{
   [VisibilityTransactionContext (false)]
   [ExecutableDescription(typeof(Messages), "RequestF1HelpCommandDescription")]
   internal class RequestF1Help : IExecutable
   {
      private readonly IHelpManager m_HelpManager;

      #region C'tor

      public RequestF1Help ( IHelpManager helpManager)
      {
         m_HelpManager = helpManager;
      }
      #endregion

      public IExecutionResult Execute (IExecutionArguments arguments)
      {
         this.m_HelpManager.Activate("ixvivex.ui.workbench.f1HelpContextType", arguments.Parameters);
         return ExecutionResult.CreateSuccess();
      }
   }
}
