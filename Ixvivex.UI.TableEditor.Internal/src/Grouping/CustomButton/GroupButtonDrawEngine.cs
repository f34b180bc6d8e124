/*
 * Attaches group buttons to a grouped grid. On each row pre-paint for a group row, it computes the
 * button rectangle at the row's right edge, creates and registers one GroupButton per row index
 * the first time, then moves and redraws it. Events from every button are re-raised with the
 * engine as sender, so callers subscribe once here instead of to each button. Initialize must be
 * called with the grouper before anything is drawn. Resizing and scrolling force a full grid
 * refresh, so buttons are repainted at the new row positions.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Ixvivex.UI.TableEditor.Internal.Grouping.Component;
using Ixvivex.UI.TableEditor.Grouping;
using Ixvivex.UI.TableEditor.Internal.Grouping;

namespace Ixvivex.UI.TableEditor.Internal.Grouping.CustomButton
{
    public class GroupButtonDrawEngine : IDisposable
    {
        readonly GroupButtonConfiguration m_Configuration;
        DataGridViewGrouper m_Grouper;
        GroupButtonCollection m_ButtonCollection;


        event EventHandler<GroupButtonClickEventArgs> m_GroupButtonClick;
        public event EventHandler<GroupButtonClickEventArgs> GroupButtonClick
        {
            add
            {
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


        
        GroupButtonCollection GroupButtons
        {
            get
            {
                if (m_ButtonCollection == null)
                {
                    m_ButtonCollection = new GroupButtonCollection();
                }
                return m_ButtonCollection;
            }
        }

        public GroupButtonDrawEngine()
        {
            // The default configuration sets only the caption, to ">".
            m_Configuration = new GroupButtonConfiguration()
            {
                Text = ">"
            };
        }

        public GroupButtonDrawEngine(GroupButtonConfiguration configuration)
        {
            m_Configuration = configuration;
        }

        public void Initialize(DataGridViewGrouper dataGridView)
        {
            // Clearing disposes any buttons created for an earlier grid, detaching them from its
            // mouse events.
            GroupButtons.Clear();

            m_Grouper = dataGridView;


            m_Grouper.Grid.RowPrePaint += OnRowPrePaint;
            m_Grouper.Grid.SizeChanged += OnSizeChanged;
            m_Grouper.Grid.Scroll += OnSizeChanged;
        }

        void OnRowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            if (Helper.IsGroupRow(m_Grouper.Grid, e.RowIndex)) 
            {
                // The button is a 30-pixel-wide strip flush with the row's right edge and one
                // pixel shorter than the row: row bounds (0,40,500,22) give (470,40,30,21).
                var bounds =
                    new System.Drawing.Rectangle(e.RowBounds.Right - 30, e.RowBounds.Y,
                        30, e.RowBounds.Height - 1);
                
                // Buttons are keyed by row index, so a row keeps its button and subscriptions
                // across repaints.
                if (!GroupButtons.ExistsForGroup(e.RowIndex))
                {
                    var newButton = new GroupButton(bounds, e.RowIndex, m_Grouper.Grid, m_Configuration);
                    newButton.GroupButtonPrePaint += OnGroupButtonPaint;
                    newButton.GroupButtonClick += OnGroupButtonClick;

                    GroupButtons.Add(e.RowIndex, newButton);
                }
                // Runs on every pre-paint so the button follows the row after scrolling or
                // resizing.
                GroupButtons[e.RowIndex].UpdatePosition(bounds);
                GroupButtons[e.RowIndex].Draw();

            }
        }
        void OnGroupButtonPaint(object sender, GroupButtonPrePaintEventArgs e)
        {
            InvokeGroupButtonPrePaint(e);
        }

        public void InvokeGroupButtonPrePaint(GroupButtonPrePaintEventArgs e)
        {
            var handler = GroupButtonPrePaint;
            if (handler != null) handler(this, e);
        }

        void OnGroupButtonClick(object sender, GroupButtonClickEventArgs e)
        {
            InvokeGroupButtonClick(e);
        }

        public void InvokeGroupButtonClick(GroupButtonClickEventArgs e)
        {
            var handler = m_GroupButtonClick;
            if (handler != null) handler(this, e);
        }


        void OnSizeChanged(object sender, System.EventArgs e)
        {
            // Refresh repaints every row, which raises RowPrePaint and so repositions each button.
            m_Grouper.Grid.Refresh();
        }


        public void Dispose()
        {
            // Null when Initialize was never called, leaving nothing to unhook.
            if (m_Grouper != null)
            {
                m_Grouper.Grid.RowPrePaint -= OnRowPrePaint;
                m_Grouper.Grid.SizeChanged -= OnSizeChanged;
                m_Grouper.Grid.Scroll -= OnSizeChanged;
            }
        }
    }
}
