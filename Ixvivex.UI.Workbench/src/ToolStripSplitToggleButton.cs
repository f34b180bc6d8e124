namespace Ixvivex.UI.WinForms {
  using System.Windows.Forms;

  /// <summary>
  /// A split button that keeps a checked state like a toggle button; the
  /// split toggle button links mirror the action's state onto it.
  /// </summary>
  public class ToolStripSplitToggleButton : ToolStripSplitButton {
    private bool m_Checked;

    public bool Checked {
      get {
        return this.m_Checked;
      }
      set {
        if (this.m_Checked != value) {
          this.m_Checked = value;
          this.Invalidate();
        }
      }
    }
  }
}
