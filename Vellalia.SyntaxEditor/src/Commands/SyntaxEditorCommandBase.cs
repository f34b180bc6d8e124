/*
 * Stores the editor that commands act on and exposes Execute, which forwards to each subclass's
 * DoExecute and returns its result unchanged; Enabled is left for each subclass to define.
 */
namespace Vellalia.SyntaxEditor.Commands
{
  public abstract class SyntaxEditorCommandBase
  {
    #region Constructors

    protected SyntaxEditorCommandBase(ISyntaxEditor syntaxEditor)
    {
      m_Editor = syntaxEditor;
    }

    #endregion

    #region Properties

    public ISyntaxEditor Editor
    {
      get
      {
        return m_Editor;
      }
      set
      {
        m_Editor = value;
      }
    }

    #endregion

    #region Methods

    public bool Execute()
    {
      return DoExecute();
    }

    protected abstract bool DoExecute();

    #endregion

    #region Data

    private ISyntaxEditor m_Editor;

    #endregion

    public abstract bool Enabled
    {
      get;
    }
  }

}
