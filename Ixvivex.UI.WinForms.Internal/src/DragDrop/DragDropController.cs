/*
 * Bridges Windows Forms drag-and-drop events to an injected drag-drop service. During drag-over,
 * SetDragDropEffect looks for a DragDropData payload, asks the service which operations the target
 * accepts, and writes them back as the event's Effect. On drop, PerformDrop passes the payload,
 * the chosen effect and a client-relative position to the service. One shared timer drives
 * auto-scroll: each drag event near a top or bottom edge stores a direction in the timer's Tag and
 * enables it, and the next tick scrolls once and disables it.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Ixvivex.UI.DragDrop;
using Ixvivex.UI.WinForms.DragDrop;
using Ixvivex.Core.Runtime;

namespace Ixvivex.UI.WinForms.Internal.DragDrop
{
    [Component(typeof(IDragDropController), typeof(DragDropController),
        "ixvivex.ui.winforms.components.dragDropController", "ixvivex.ui.winforms.internal")]
    public class DragDropController : IDragDropController
    {
        private readonly IDragDropService m_DragDropService;
        /// <summary>
        /// Shared by both auto-scroll overloads. Its Tag holds either a 2-element or a 4-element
        /// array, and the tick handler tells them apart by length.
        /// </summary>
        private readonly Timer m_AutoScrollTimer;

        /// <summary>
        /// The Win32 vertical-scroll message. Its wParam carries direction 0 or 1, which are the
        /// line-up and line-down codes, so each tick scrolls by one line.
        /// </summary>
        private const int Wmvscroll = 0x115;

        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr hWnd, uint wMsg, IntPtr wParam, IntPtr lParam);

        public DragDropController(IDragDropService dragDropService)
        {
            m_DragDropService = dragDropService;
            m_AutoScrollTimer = new Timer();
            m_AutoScrollTimer.Tick += AutoScrollTimerTick;
        }

        public bool ContainsDragDropData(DragEventArgs e)
        {
            return ContainsDataObject<DragDropData>(e);
        }

        public DragDropData GetDragDropData(DragEventArgs e)
        {
            return GetDataObject<DragDropData>(e);
        }

        public bool TryGetDragDropData(DragEventArgs e, out DragDropData data)
        {
            return TryGetDataObject(e, out data);
        }

        /// <summary>
        /// Fetches the payload of every format, so a match is found whatever format name it was
        /// stored under.
        /// </summary>
        public bool ContainsDataObject<T>(DragEventArgs e)
        {
            return e.Data.GetFormats()
                .Select(format => e.Data.GetData(format))
                .OfType<T>()
                .Any();
        }

        /// <summary>
        /// Returns the first payload, in format order, that is a T. With no match, dataObject is
        /// default (null for reference types) and the result is false.
        /// </summary>
        public bool TryGetDataObject<T>(DragEventArgs e, out T dataObject)
        {
            foreach (var format in e.Data.GetFormats())
            {
                var data = e.Data.GetData(format);
                if (data is T t)
                {
                    dataObject = t;
                    return true;
                }
            }
            dataObject = default;
            return false;
        }

        public T GetDataObject<T>(DragEventArgs e)
        {
            foreach (var format in e.Data.GetFormats())
            {
                var data = e.Data.GetData(format);
                if (data is T t)
                {
                    return t;
                }
            }
            // Unlike TryGetDataObject, a missing payload is an error here, so PerformDrop throws
            // when the event carries no DragDropData.
            throw new ArgumentException("e");
        }

        public DragDropOperations ConvertFromDragDropEffects(DragDropEffects effects)
        {
            // Starts empty and adds one flag per matching effect, for example Copy|Move becomes
            // Copy|Move and None becomes no operations. Bits outside these four are dropped.
            DragDropOperations operations = 0;
            if (ContainsValue(effects, DragDropEffects.Copy))
            {
                operations |= DragDropOperations.Copy;
            }
            if (ContainsValue(effects, DragDropEffects.Move))
            {
                operations |= DragDropOperations.Move;
            }
            if (ContainsValue(effects, DragDropEffects.Link))
            {
                operations |= DragDropOperations.Link;
            }
            if (ContainsValue(effects, DragDropEffects.Scroll))
            {
                operations |= DragDropOperations.Scroll;
            }
            return operations;
        }

        public DragDropEffects ConvertToDragDropEffects(DragDropOperations operations)
        {
            DragDropEffects effects = DragDropEffects.None;
            if (ContainsValue(operations, DragDropOperations.Copy))
            {
                effects |= DragDropEffects.Copy;
            }
            if (ContainsValue(operations, DragDropOperations.Move))
            {
                effects |= DragDropEffects.Move;
            }
            if (ContainsValue(operations, DragDropOperations.Link))
            {
                effects |= DragDropEffects.Link;
            }
            if (ContainsValue(operations, DragDropOperations.Scroll))
            {
                effects |= DragDropEffects.Scroll;
            }
            return effects;
        }

        private static bool ContainsValue(DragDropEffects effects, DragDropEffects value)
        {
            // True only when every bit of value is set. With the single-bit flags used here, this
            // is a plain membership test.
            return (effects & value) == value;
        }

        private static bool ContainsValue(DragDropOperations operations, DragDropOperations value)
        {
            return (operations & value) == value;
        }

        /// <summary>
        /// Uses AllowedEffect, which is what the drag source permits, so it fits drag-over queries
        /// before any effect is chosen.
        /// </summary>
        public DragDropOperation BuildDragDropOperationFromAllowedEffects(DragEventArgs dragEventArgs, object widget)
        {
            return new DragDropOperation
            {
                Operation = ConvertFromDragDropEffects(dragEventArgs.AllowedEffect),
                KeyState = dragEventArgs.KeyState,
                Position = CalculatePosition(dragEventArgs, widget)
            };
        }

        /// <summary>
        /// Uses Effect, which is the effect last set on the event, for example by
        /// SetDragDropEffect, so the drop reports the operation that was accepted.
        /// </summary>
        public DragDropOperation BuildDragDropOperationFromEffect(DragEventArgs dragEventArgs, object widget)
        {
            return new DragDropOperation
            {
                Operation = ConvertFromDragDropEffects(dragEventArgs.Effect),
                KeyState = dragEventArgs.KeyState,
                Position = CalculatePosition(dragEventArgs, widget)
            };
        }

        /// <summary>
        /// The event's X and Y are screen coordinates. They become client coordinates only when
        /// widget is a Control; otherwise screen coordinates pass through unchanged.
        /// </summary>
        private static Point CalculatePosition(DragEventArgs dragEventArgs, object widget)
        {
            var position = new Point(dragEventArgs.X, dragEventArgs.Y);
            var control = widget as Control;
            if (control != null)
            {
                position = control.PointToClient(position);
            }
            return position;
        }

        public void SetDragDropEffect(object target, object widget, DragEventArgs dragEventArgs)
        {
            var dropTarget = new DropTarget
            {
                Target = target,
                Widget = widget
            };
            var operation = BuildDragDropOperationFromAllowedEffects(dragEventArgs, widget);
            // Without a DragDropData payload the service is never consulted and the drop is
            // refused.
            if (!TryGetDataObject(dragEventArgs, out DragDropData data))
            {
                dragEventArgs.Effect = DragDropEffects.None;
                return;
            }
            var result = m_DragDropService.CanDrop(dropTarget, data, operation);
            // The effect becomes exactly the subset of operations the service reports, translated
            // back flag by flag.
            dragEventArgs.Effect = ConvertToDragDropEffects(result.SupportedOperations);
        }

        public void PerformDrop(object target, object widget, DragEventArgs dragEventArgs)
        {
            var data = GetDataObject<DragDropData>(dragEventArgs);
            var operation = BuildDragDropOperationFromEffect(dragEventArgs, widget);
            var dropTarget = new DropTarget
            {
                Target = target,
                Widget = widget
            };
            m_DragDropService.PerformDrop(dropTarget, data, operation);
        }

        /// <summary>
        /// Meant to be called on each drag event. Near an edge it re-arms the timer, so a scroll
        /// happens one tick later; elsewhere it disables the timer before it can fire.
        /// </summary>
        public void PerformDragDropAutoScroll(Control control, DragEventArgs e)
        {
            var scrollDirection = GetScrollDirection(control, e);
            if (scrollDirection != -1)
            {
                // The handle is read here, so the tick sends the scroll message to this window.
                m_AutoScrollTimer.Tag = new object[] { scrollDirection, control.Handle };
                m_AutoScrollTimer.Enabled = true;
            }
            else
            {
                m_AutoScrollTimer.Enabled = false;
            }
        }

        public void PerformDragDropAutoScroll(Control control, DragEventArgs e, Action<Control, DragEventArgs, int> dragDropAutoScrollHandler)
        {
            var scrollDirection = GetScrollDirection(control, e);
            if (scrollDirection != -1)
            {
                // Keeps the control and event args so the handler receives them, with the
                // direction as its third argument.
                m_AutoScrollTimer.Tag = new object[] { scrollDirection, control, e, dragDropAutoScrollHandler };
                m_AutoScrollTimer.Enabled = true;
            }
            else
            {
                m_AutoScrollTimer.Enabled = false;
            }
        }

        /// <summary>
        /// Returns 0 for the top band, 1 for the bottom band and -1 otherwise. Each band is half
        /// the font height, using integer division. Example: with font height 16 and client height
        /// 200, Y≤8 gives 0, Y≥192 gives 1, and Y=100 gives -1.
        /// </summary>
        private static int GetScrollDirection(Control control, DragEventArgs e)
        {
            int scrollDirection = -1;
            var pointToClient = control.PointToClient(new Point(e.X, e.Y));
            if (pointToClient.Y <= control.Font.Height / 2)
            {
                scrollDirection = 0;
            }
            else if (pointToClient.Y >= control.ClientSize.Height - control.Font.Height / 2)
            {
                scrollDirection = 1;
            }
            return scrollDirection;
        }

        void AutoScrollTimerTick(object sender, EventArgs e)
        {
            var tag = (object[])m_AutoScrollTimer.Tag;
            // A 2-element Tag comes from the handle overload and is scrolled directly; a 4-element
            // Tag defers to the caller's handler.
            if (tag.Length == 2)
            {
                SendMessage((IntPtr)tag[1], Wmvscroll, new IntPtr((int)tag[0]), new IntPtr(0));
            }
            else if (tag.Length == 4)
            {
                var dragDropAutoScrollHandler = (Action<Control, DragEventArgs, int>)tag[3];
                dragDropAutoScrollHandler?.Invoke((Control) tag[1], (DragEventArgs) tag[2], (int) tag[0]);
            }
            // Each arming yields exactly one scroll step, so continuous scrolling depends on
            // further drag events re-enabling the timer.
            m_AutoScrollTimer.Enabled = false;
        }
    }
}
