/*
 * Runs the editor's text-function Copy, always reporting success, and is enabled exactly when
 * those text functions report CanCopy.
 */
namespace Vellalia.SyntaxEditor.Commands
{
  public class CopyCommand : SyntaxEditorCommandBase
  {
    public CopyCommand(ISyntaxEditor syntaxEditor)
      : base(syntaxEditor)
    {
    }

    protected override bool DoExecute()
    {
      Editor.TextFunctions.Copy();
      return true;
    }

    public override bool Enabled
    {
      get
      {
        return Editor.TextFunctions.CanCopy;
      }
    }
  }

}
