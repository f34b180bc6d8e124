using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.UI.Workbench.Internal.Resources;

namespace Ixvivex.UI.Workbench.Internal.Commands
{
   /// <summary>
   /// A command that loads the perspective named by its "perspectiveId" parameter (the start
   /// page's perspective links run it).
   /// </summary>
   [ExecutableDescription(typeof(Messages), "LoadPerspectiveCommandDescription")]
   [SupportsUndoRedo(false)]
   internal sealed class LoadPerspectiveCommand : IExecutable
   {
      private readonly IPageService m_PageService;

      #region C'tor

      public LoadPerspectiveCommand (IPageService pageService)
      {
         m_PageService = pageService;
      }

      #endregion

      #region IExecutable Members

      public IExecutionResult Execute (IExecutionArguments arguments)
      {
         m_PageService.LoadPerspective(arguments.GetParameter("perspectiveId").AsNonEmptyString());
         return ExecutionResult.CreateSuccess();
      }

      #endregion
   }
}
