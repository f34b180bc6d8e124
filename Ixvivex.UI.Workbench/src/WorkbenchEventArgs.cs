/*
 * Event data for the workbench lifecycle. The base carries the workbench. ClosedEventArgs and
 * ClosingEventArgs also record whether the close is forced, and ClosingEventArgs adds a settable
 * Cancel flag. The opening, opened and close-canceled types add nothing.
 */
namespace Ixvivex.UI.Workbench {
  using System;

  public class WorkbenchEventArgs : EventArgs {
    private readonly IWorkbench m_Workbench;

    public WorkbenchEventArgs(IWorkbench workbench) {
      m_Workbench = workbench;
    }

    public IWorkbench Workbench {
      get { return m_Workbench; }
    }
  }

  public class CloseCanceledEventArgs : WorkbenchEventArgs {
    public CloseCanceledEventArgs(IWorkbench workbench)
      : base(workbench) {
    }
  }

  public class ClosedEventArgs : WorkbenchEventArgs {
    private readonly bool m_Forced;

    public ClosedEventArgs(IWorkbench workbench, bool forced)
      : base(workbench) {
      // Forced is fixed at construction and has no setter.
      m_Forced = forced;
    }

    public bool Forced {
      get { return m_Forced; }
    }
  }

  public class OpeningEventArgs : WorkbenchEventArgs {
    public OpeningEventArgs(IWorkbench workbench)
      : base(workbench) {
    }
  }

  public class OpenedEventArgs : WorkbenchEventArgs {
    public OpenedEventArgs(IWorkbench workbench)
      : base(workbench) {
    }
  }

  public class ClosingEventArgs : WorkbenchEventArgs {
    private readonly bool m_Forced;

    /// <summary>
    /// Chains to the three-argument form with cancel set to false.
    /// </summary>
    public ClosingEventArgs(IWorkbench workbench, bool forced)
      : this(workbench, forced, false) {
    }

    public ClosingEventArgs(IWorkbench workbench, bool forced, bool cancel)
      : base(workbench) {
      m_Forced = forced;
      Cancel = cancel;
    }

    /// <summary>
    /// cancel the closing of the workbench.
    /// </summary>
    public bool Cancel {
      // Starts with the value given to the constructor and can be changed by any code holding the
      // arguments.
      get;
      set;
    }

    public bool Forced {
      get { return m_Forced; }
    }
  }
}
