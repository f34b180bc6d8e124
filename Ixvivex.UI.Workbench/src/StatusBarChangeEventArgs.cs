namespace Ixvivex.UI.Workbench {
  using System;

  /// <summary>
  /// Both values are set once in the constructor. Nothing checks them, so either may be null.
  /// </summary>
  public class StatusBarChangeEventArgs : EventArgs {
    #region Fields

    private string m_User;
    private string m_Name;

    #endregion

    #region Properties    

    /// <summary>
    /// The user that changed the status bar segment
    /// </summary>
    public string User {
      get {
        return m_User;
      }
    }

    /// <summary>
    /// The segment that changed
    /// </summary>
    public string Name {
      get {
        return m_Name;
      }
    }

    #endregion

    #region ctors

    public StatusBarChangeEventArgs(string user, string name) {
      m_User = user;
      m_Name = name;
    }

    #endregion
  }
}
