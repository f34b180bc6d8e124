/*
 * Draws a push button over one grid row and handles its interaction by hooking the grid's
 * MouseMove, MouseClick and MouseUp events, since the button is not a control of its own. Each
 * mouse handler hit-tests against Bounds, sets State and calls Draw. Draw first raises
 * GroupButtonPrePaint so a subscriber can disable the button, then paints it with ButtonRenderer
 * onto the grid's surface. A left click selects the row, opens the configured context menu and
 * raises GroupButtonClick with the rows of that row's IGroupRow. Bounds must be kept current
 * through UpdatePosition, and Dispose detaches the button from the grid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Ixvivex.UI.TableEditor.Internal.Grouping;
using Ixvivex.UI.TableEditor.Grouping;
using Timer = System.Threading.Timer;

namespace Ixvivex.UI.TableEditor.Internal.Grouping.CustomButton
{
    public class GroupButton : IComparable<Rectangle>, IDisposable
    {
        readonly IWin32Window m_Window;
        readonly DataGridView m_GridView;
        readonly GroupButtonConfiguration m_Configuration;
        /// <summary>
        /// Set when the tooltip is shown and cleared by the timer callback on a thread-pool thread;
        /// while it is set, mouse moves do not show the tooltip again.
        /// </summary>
        bool m_IsToolTipCurrentlyDisplayed;
        /// <summary>
        /// Milliseconds, used both as the tooltip's display duration and as the timer delay before
        /// the tooltip may be shown again.
        /// </summary>
        private const int ToolTipDelayTime = 1200;
        public string Text => m_Configuration.Text;
        public Rectangle Bounds { get; private set; }

        ToolTip m_ToolTip;
        Timer m_Timer;
        /// <summary>
        /// Records that the pointer was inside the button, so leaving redraws the Default state
        /// once instead of on every move outside.
        /// </summary>
        bool m_MouseEnteredBoundary;

        public PushButtonState State { get; set; }
        public int RowIndex { get; private set; }


        event EventHandler<GroupButtonClickEventArgs> m_GroupButtonClick;
        public event EventHandler<GroupButtonClickEventArgs> GroupButtonClick
        {
            add
            {
                // Skips a handler already in the invocation list, so subscribing the same delegate
                // twice still yields one call per click.
                if (m_GroupButtonClick == null ||
                    !m_GroupButtonClick.GetInvocationList().Contains(value))
                {
                    m_GroupButtonClick += value;
                }
            }
            remove
            {
                m_GroupButtonClick -= value;
            }
        }

        public event EventHandler<GroupButtonPrePaintEventArgs> GroupButtonPrePaint;

        public GroupButton(Rectangle bounds, int rowIndex, DataGridView gridView, GroupButtonConfiguration configuration)
        {
            // Parent can be null when the grid has no container yet; ShowToolTip then shows
            // nothing.
            m_Window = gridView.Parent;
            m_GridView = gridView;
            m_Configuration = configuration;
            Bounds = bounds;
            RowIndex = rowIndex;


            RegisterEvents();
        }


        void RegisterEvents()
        {
            m_GridView.MouseMove += OnMouseMove;
            m_GridView.MouseClick += OnMouseClick;
            m_GridView.MouseUp += OnMouseUp;
        }

        void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (IsMouseInButtonBoundary(e.Location) &&
                e.Button == MouseButtons.Left)
            {
                State = PushButtonState.Default;
                Draw();
            }
        }

        void OnMouseClick(object sender, MouseEventArgs e)
        {
            if (IsMouseInButtonBoundary(e.Location) &&
                e.Button == MouseButtons.Left)
            {
                State = PushButtonState.Pressed;

                // Clearing first makes the clicked group row the only selected row.
                m_GridView.ClearSelection();
                m_GridView.Rows[RowIndex].Selected = true;
                // Draw runs before the check because a GroupButtonPrePaint handler may turn State
                // into Disabled; a disabled button is repainted but opens no menu and raises no
                // click.
                Draw();
                if (State != PushButtonState.Disabled)
                {
                    ShowContextMenuStrip();
                    InvokeButtonClick(new GroupButtonClickEventArgs(GetGroupItems()));
                }
                // Blocks the UI thread for 100 ms after the click has been handled.
                Thread.Sleep(100);
            }

        }

        void ShowContextMenuStrip()
        {
            if (m_Configuration.OnToolStripItemsNeeded != null)
            {
                // Items are rebuilt from the configuration callback on every click, so the menu
                // reflects the state at the moment it opens.
                ContextMenuStrip.Items.Clear();
                ContextMenuStrip.Items.AddRange(m_Configuration.OnToolStripItemsNeeded().ToArray());
                // The menu opens at the button's top-right coordinates, interpreted relative to
                // the grid's parent.
                ContextMenuStrip.Show(m_GridView.Parent, Right, Y);
            }
        }

        void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (IsMouseInButtonBoundary(e.Location))
            {
                m_MouseEnteredBoundary = true;
                // Moving with the left button held keeps the pressed look and shows no tooltip.
                if (e.Button == MouseButtons.Left)
                {
                    State = PushButtonState.Pressed;
                    Draw();
                    return;
                }
                State = PushButtonState.Hot;
                Draw();
                // Checked after Draw so a button disabled by a pre-paint handler shows no tooltip.
                if (State != PushButtonState.Disabled)
                {
                    ShowToolTip();
                }

            }
            else
            {
                if (m_MouseEnteredBoundary)
                {
                    m_MouseEnteredBoundary = false;
                    State = PushButtonState.Default;
                    Draw();
                }
            }
        }
        private ContextMenuStrip m_ContextMenuStrip;
        public ContextMenuStrip ContextMenuStrip
        {
            get
            {
                if (m_ContextMenuStrip == null)
                {
                    m_ContextMenuStrip = new ContextMenuStrip();
                }
                return m_ContextMenuStrip;
            }
        }

        public int X => Bounds.X;
        public int Y => Bounds.Y;
        public int Bottom => Bounds.Bottom;
        public int Right => Bounds.Right;

        public void ShowToolTip()
        {
            if (TryEnableToolTip())
            {
                if (!m_IsToolTipCurrentlyDisplayed)
                {
                    // Starts the reset delay, which matches the tooltip's display time; when it
                    // elapses, the callback clears the flag so the next hover can show the tooltip
                    // again.
                    m_Timer.Change(ToolTipDelayTime, 0);
                    if (m_Window != null)
                    {
                        m_ToolTip.Show(m_Configuration.ToolTipText, m_Window, Bounds.Right, Bounds.Bottom, ToolTipDelayTime);
                        m_IsToolTipCurrentlyDisplayed = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when there is no tooltip text. Otherwise it creates the ToolTip and
        /// Timer on first use and reuses them afterwards.
        /// </summary>
        bool TryEnableToolTip()
        {
            if (string.IsNullOrEmpty(m_Configuration.ToolTipText))
            {
                return false;
            }

            if (m_ToolTip == null)
            {
                m_ToolTip = new ToolTip();
                m_Timer = new Timer(x =>
                {
                    m_IsToolTipCurrentlyDisplayed = false;
                }
                    );
            }
            return true;
        }

        public void UpdatePosition(Rectangle bounds)
        {
            Bounds = bounds;
        }


        public bool IsMouseInButtonBoundary(Point point)
        {
            // Edges are inclusive: a button at X=470 with width 30 has Right=500 and accepts X
            // from 470 through 500.
            if (point.X >= X && point.X <= Right && point.Y >= Y && point.Y <= Bottom)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// This is a lazy iterator, so the group row is looked up only when the sequence is
        /// enumerated; it yields nothing when RowIndex is not a group row.
        /// </summary>
        IEnumerable<object> GetGroupItems()
        {
            IGroupRow groupRow;
            if (TryGetGroupRow(RowIndex, out groupRow))
            {
                foreach (var item in groupRow.Rows)
                {
                    yield return item;
                }
            }
        }

        bool TryGetGroupRow(int rowIndex, out IGroupRow groupRow)
        {
            if (Helper.IsGroupRow(m_GridView, rowIndex))
            {
                // IsGroupRow has already confirmed that DataBoundItem is an IGroupRow, so this
                // cast does not produce null.
                groupRow = m_GridView.Rows[rowIndex].DataBoundItem as IGroupRow;
                return true;
            }

            groupRow = null;
            return false;
        }

        public void Draw()
        {
            // Handlers receive Enabled=true and may set it to false; only that veto is read back.
            var copy = new GroupButtonPrePaintEventArgs(true, GetGroupItems());
            InvokeGroupButtonPrePaint(copy);
            if (copy.Enabled == false)
            {
                // The mouse handlers set Hot, Pressed or Default before their next Draw, so the
                // veto is evaluated again on every paint.
                State = PushButtonState.Disabled;
            }
            // Paints directly onto the grid through a temporary Graphics, outside the grid's own
            // paint cycle.
            using (var graphics = m_GridView.CreateGraphics())
            {
                ButtonRenderer.DrawButton(graphics, Bounds, Text,
                    Control.DefaultFont, false, State);
            }
        }

        void InvokeButtonClick(GroupButtonClickEventArgs e)
        {
            var handler = m_GroupButtonClick;
            if (handler != null) handler(this, e);
        }

        public void InvokeGroupButtonPrePaint(GroupButtonPrePaintEventArgs e)
        {
            var handler = GroupButtonPrePaint;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Used as an equality test: it returns 0 when X, Y and Right match and -1 otherwise. Left
        /// equals X, and height is not compared, so bounds (470,40,30,21) against (470,40,30,22)
        /// return 0.
        /// </summary>
        public int CompareTo(Rectangle other)
        {

            if (Bounds.Right == other.Right &&
                Bounds.Left == other.Left &&
                Bounds.X == other.X &&
                Bounds.Y == other.Y)
            {
                return 0;
            }
            

            return -1;
        }

        public void Dispose()
        {
            // Unhooking the grid handlers stops a discarded button from reacting to mouse input;
            // the tooltip and timer exist only if a tooltip was ever enabled.
            m_GridView.MouseMove -= OnMouseMove;
            m_GridView.MouseClick -= OnMouseClick;
            m_GridView.MouseUp -= OnMouseUp;
            m_ToolTip?.Dispose();
            m_Timer?.Dispose();
        }
    }
}
