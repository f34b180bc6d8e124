/*
 * Event data carrying the perspective that became current. NewPerspective has a public setter, so
 * a handler can replace it after construction.
 */
namespace Ixvivex.UI.Workbench {
  using System;

  public class PerspectiveChangedEventArgs : EventArgs {
    private IPerspective m_NewPerspective;

    public PerspectiveChangedEventArgs(IPerspective newPerspective) {
      m_NewPerspective = newPerspective;
    }

    public IPerspective NewPerspective {
      get {
        return m_NewPerspective;
      }
      set {
        m_NewPerspective = value;
      }
    }
  }
}
