/*
 * Runs as a command that asks the table editor factory to create an editor from the id passed in
 * the "tableEditorId" argument.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.Workbench;

namespace Ixvivex.UI.TableEditor.Internal.Commands
{
  public class ShowTableEditorCommand : IExecutable
  {
    private readonly IPageService m_PageService;

    private readonly ITableEditorFactory m_TableEditorFactory;

    public ShowTableEditorCommand(
      IPageService pageService,
      ITableEditorFactory tableEditorFactory)
    {
      this.m_PageService = pageService;
      this.m_TableEditorFactory = tableEditorFactory;
    }

    public IExecutionResult Execute(IExecutionArguments arguments)
    {
      IParameter parameter;
      // When no "tableEditorId" parameter is given, nothing is created, yet the command still
      // reports success. The returned editor is discarded.
      if (arguments.TryGetParameter("tableEditorId", out parameter))
        this.m_TableEditorFactory.CreateTableEditor<ITableEditor>(parameter.Value.ToString());
      return ExecutionResult.CreateSuccess();
    }
  }
}
