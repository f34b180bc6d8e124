/*
 * Removes every bookmark through the editor's bookmark collection, and is enabled only while that
 * collection holds at least one item.
 */
namespace Vellalia.SyntaxEditor.Commands
{
  public class ClearAllBookmarksCommand : SyntaxEditorCommandBase
  {
    public ClearAllBookmarksCommand(ISyntaxEditor syntaxEditor)
      : base(syntaxEditor)
    {
    }

    protected override bool DoExecute()
    {
      Editor.Bookmarks.ClearAllBookmarks();
      return true;
    }

    public override bool Enabled
    {
      get
      {
        return (Editor.Bookmarks.Items.Count > 0);
      }
    }
  }

}
