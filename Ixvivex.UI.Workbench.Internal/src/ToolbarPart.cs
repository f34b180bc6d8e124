namespace Ixvivex.UI.Workbench.Internal
{
  using System.Collections.Generic;
  using System.Windows.Forms;

  using Ixvivex.Core.Runtime;
  using Ixvivex.Core.Runtime.UndoRedo;
  using Ixvivex.UI.Actions;

  /// <summary>
  /// A toolbar specific part.
  /// </summary>
  internal class ToolbarPart : WorkbenchPart, IToolbarPart
  {
    /// <summary>
    /// Shared configuration value object.
    /// </summary>
    private readonly ToolbarConfiguration m_Config;

    /// <summary>
    /// A ToolStrip
    /// </summary>
    private ToolStrip m_ToolStrip;

    /// <summary>
    /// The actions.
    /// </summary>
    private readonly ICollection<IAction> m_Actions = new List<IAction>();

    /// <summary>
    /// Initializes a new instance of the <see cref="ToolbarPart"/> class.
    /// </summary>
    /// <param name="cfg">The configuration.</param>
    /// <param name="undoRedoManager">The undo redo manager.</param>
    public ToolbarPart(ToolbarConfiguration cfg, IUndoRedoManager undoRedoManager) : base(undoRedoManager)
    {
      if (cfg == null)
      {
        throw new System.ArgumentNullException("cfg");
      }

      m_Config = cfg;

      // The state advances to Started only when a widget is assigned through the Widget setter.
      State = WorkbenchPartState.Initializing;
    }

    /// <summary>
    /// Gets/Sets the toolstrip.
    /// </summary>
    /// <value>
    /// The widget.
    /// </value>
    new public Control Widget
    {
      get
      {
        return base.Widget;
      }

      set
      {
        // The state is set to ResourceLoading before the null check, so a null value throws and
        // leaves the part in that state.
        State = WorkbenchPartState.ResourceLoading;

        // Set the toolstrip
        if (value == null)
        {
          throw new System.ArgumentNullException("value");
        }

        // The widget is stored in the base class, so the m_ToolStrip field disposed in Dispose
        // stays null unless it is assigned elsewhere.
        base.Widget = value;

        // We're done
        State = WorkbenchPartState.Started;
      }
    }

    /// <summary>
    /// Gets type of the toolbar.
    /// </summary>
    public ToolbarType ToolbarType
    {
      get
      {
        return this.m_Config.ToolbarType;
      }
    }

    /// <summary>
    /// Gets the type id.
    /// </summary>
    /// <value>The type id.</value>
    public override string TypeId
    {
      get
      {
        // An empty or null Id falls back to the referenced RefId, so toolbars declared by
        // reference get the referenced type id.
        return string.IsNullOrEmpty(this.m_Config.Id)
          ? this.m_Config.RefId
          : this.m_Config.Id;
      }
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <value>The name.</value>
    public override string Name
    {
      get
      {
        return this.m_Config.Name;
      }
    }

    /// <summary>
    /// Gets the workbench part layout.
    /// </summary>
    /// <value>See <see cref="IWorkbenchPart"/>.</value>
    IWorkbenchPartLayout IWorkbenchPart.Layout
    {
      get
      {
        // The explicit implementation returns the base Layout, so callers going through the
        // interface get the same object.
        return Layout;
      }
    }

    public bool TryGetAction(string actionId, out IAction action)
    {
      foreach (IAction a in m_Actions)
      {
        // Action ids are compared ordinally and case-sensitively. The first match wins, and an
        // action with a null Id throws.
        if (a.Id.Equals(actionId))
        {
          action = a;
          return true;
        }
      }

      action = null;
      return false;
    }

    #region ICollection<IAction> Members

    /// <summary>
    /// See <see cref="IEnumerable{IAction}.GetEnumerator()"/>.
    /// </summary>
    IEnumerator<IAction> IEnumerable<IAction>.GetEnumerator()
    {
      return m_Actions.GetEnumerator();
    }

    /// <summary>
    /// See <see cref="IEnumerable.GetEnumerator()"/>.
    /// </summary>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return m_Actions.GetEnumerator();
    }

    /// <summary>
    /// See <see cref="ICollection{IAction}.Add(TItem)"/>.
    /// </summary>
    public void Add(IAction item)
    {
      m_Actions.Add(item);
    }

    /// <summary>
    /// See <see cref="ICollection{IAction}.Clear()"/>.
    /// </summary>
    public void Clear()
    {
      m_Actions.Clear();
    }

    /// <summary>
    /// See <see cref="ICollection{IAction}.Contains(TItem)"/>.
    /// </summary>
    public bool Contains(IAction item)
    {
      return m_Actions.Contains(item);
    }

    /// <summary>
    /// See <see cref="ICollection{IAction}.CopyTo(TItem[], int)"/>.
    /// </summary>
    public void CopyTo(IAction[] array, int arrayIndex)
    {
      m_Actions.CopyTo(array, arrayIndex);
    }

    /// <summary>
    /// See <see cref="ICollection{IAction}.Count"/>.
    /// </summary>
    public int Count
    {
      get
      {
        return m_Actions.Count;
      }
    }

    /// <summary>
    /// See <see cref="ICollection{IAction}.IsReadOnly"/>.
    /// </summary>
    public bool IsReadOnly
    {
      get
      {
        return m_Actions.IsReadOnly;
      }
    }

    /// <summary>
    /// See <see cref="ICollection{IAction}.Remove(TItem)"/>.
    /// </summary>
    public bool Remove(IAction item)
    {
      return m_Actions.Remove(item);
    }

    #endregion

    #region IDisposable

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources
    /// </summary>
    /// <param name="disposing">
    /// <c>true</c> to release both managed and unmanaged resources; 
    /// <c>false</c> to release only unmanaged resources.
    /// </param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && m_ToolStrip != null)
      {
        m_ToolStrip.Dispose();
        m_ToolStrip = null;
      }

      base.Dispose(disposing);
    }

    #endregion
    /// <summary>
    /// The base Id is used here, which may differ from TypeId.
    /// </summary>
    public override string ToString()
    {
      return this.Id;
    }
  }
}
