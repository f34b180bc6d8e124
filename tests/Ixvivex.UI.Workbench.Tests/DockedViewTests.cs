/*
 * Shows the log view and checks its layout: the view's dock pane has a caption taller than zero,
 * and a hit test from the window down the control tree at the view's centre lands on the view or
 * one of its children, so no other control covers it.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace Ixvivex.UI.Workbench.Tests
{
    [Collection(WorkbenchCollection.Name)]
    public class DockedViewTests
    {
        [Fact]
        public void ADockedViewShowsUnderItsCaption()
        {
            int caption = 0;
            bool shows = false;
            TestWorkbench.Run(window =>
                              {
                                  IPageService pages = TestWorkbench.Get<IPageService>();
                                  IWorkbenchPart part = pages.Show("ixvivex.ui.workbench.internal.views.log");
                                  TestWorkbench.Pump();
                                  var widget = part.Widget;
                                  Control content = widget;
                                  // Walks up from the widget to the nearest parent that is dock
                                  // content.
                                  while (!(content is IDockContent))
                                  {
                                      content = content.Parent;
                                  }
                                  caption = ((IDockContent)content).DockHandler.Pane.Controls.OfType<DockPaneCaptionBase>().Single().Height;
                                  // The topmost control at the view's centre, as a click there finds it, is the view's.
                                  Point centre = widget.PointToScreen(new Point(widget.Width / 2, widget.Height / 2));
                                  Control top = window;
                                  // Each step moves to the visible child under the point, using
                                  // that child's own coordinates, until no child is left; top ends
                                  // as the deepest control hit.
                                  for (Control child = window; child != null; child = child.GetChildAtPoint(child.PointToClient(centre), GetChildAtPointSkip.Invisible))
                                  {
                                      top = child;
                                  }
                                  // Contains also accepts a child of the view as belonging to it.
                                  shows = top == widget || widget.Contains(top);
                                  pages.ClosePart(part);
                              });

            Assert.True(caption > 0, "The view's pane has no caption.");
            Assert.True(shows, "Another control lies over the view.");
        }
    }
}
