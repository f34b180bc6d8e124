namespace Ixvivex.UI.Workbench {
  using System;

  /// <summary>
  /// One status bar slot, identified by its name. Text and alignment can change; name and icon are
  /// fixed.
  /// </summary>
  public class StatusBarSegment {
    #region Fields

    readonly string m_Name;
    string m_Text;
    Align m_Alignment;
    readonly string m_IconId;

    #endregion

    #region ctors
    /// <Summary>
    /// Create new StatusBarSegment
    /// </Summary>
    /// <Param Name="name">unique name</Param>
    public StatusBarSegment(string name) {
      m_Name = name;
      // Left is the default alignment.
      m_Alignment = Align.Left;
    }

    /// <Summary>
    /// Create new StatusBarSegment
    /// </Summary>
    /// <Param Name="name">unique name</Param>
    /// <Param Name="alignment">content alignment</Param>
    public StatusBarSegment(string name, Align alignment) {
      this.m_Name = name;
      this.m_Alignment = alignment;
    }

    /// <Summary>
    /// Create new StatusBarSegment
    /// </Summary>
    /// <Param Name="name">unique name</Param>
    /// <Param Name="alignment">content alignment</Param>
    /// <Param Name="iconId">
    /// the id of the icon to display within this segment, can be <null>
    /// </Param>
    public StatusBarSegment(string name, Align alignment, string iconId) {
      this.m_Name = name;
      this.m_Alignment = alignment;
      this.m_IconId = iconId;
    }

    #endregion

    #region Properties

    public string Name {
      get {
        return this.m_Name;
      }
    }

    public string Text {
      get {
        // A null value turns into empty on read, so Text never returns null, even after null was
        // assigned.
        if (this.m_Text == null) {
          this.m_Text = string.Empty;
        }
        return this.m_Text;
      }
      set {
        this.m_Text = value;
      }
    }

    public Align Alignment {
      get {
        return this.m_Alignment;
      }
      set {
        // Only Left and Right are accepted here. The constructors store any alignment as given.
        if (!(value == Align.Left || value == Align.Right)) {
          throw new ArgumentOutOfRangeException("value", "The provided alignment is currently not supported.");
        }
        this.m_Alignment = value;
      }
    }

    public string IconId {
      get { return this.m_IconId; }
    }

    #endregion
  }
}
