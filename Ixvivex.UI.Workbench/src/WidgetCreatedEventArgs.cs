/*
 * Event data carrying a created control. The widget is fixed at construction.
 */
namespace Ixvivex.UI.Workbench {
  using System;
  using System.Windows.Forms;

  public class WidgetCreatedEventArgs : EventArgs {
    private readonly Control m_Widget;

    public WidgetCreatedEventArgs(Control widget) {
      m_Widget = widget;
    }

    public Control Widget {
      get { return m_Widget; }
    }
  }
}
