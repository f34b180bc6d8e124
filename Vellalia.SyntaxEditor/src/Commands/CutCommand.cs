/*
 * Runs the editor's text-function Cut, always reporting success, and is enabled exactly when those
 * text functions report CanCut.
 */
namespace Vellalia.SyntaxEditor.Commands
{
  public class CutCommand : SyntaxEditorCommandBase
  {
    public CutCommand(ISyntaxEditor syntaxEditor)
      : base(syntaxEditor)
    {
    }

    protected override bool DoExecute()
    {
      Editor.TextFunctions.Cut();
      return true;
    }

    public override bool Enabled
    {
      get
      {
        return Editor.TextFunctions.CanCut;
      }
    }
  }

}
