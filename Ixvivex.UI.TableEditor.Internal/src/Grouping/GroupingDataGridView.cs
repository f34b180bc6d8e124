/*
 * A grid control that owns a DataGridViewGrouper bound to itself and exposes the grouper's
 * operations and options through thin pass-through members. The grouper is created with ascending
 * sort order, and every Sorted event on the grid resets the grouping. Button click and pre-paint
 * events from the grouper are re-raised with this grid as sender, so consumers handle them on the
 * control.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Ixvivex.UI.TableEditor.Grouping;
namespace Ixvivex.UI.TableEditor.Internal.Grouping
{
    internal class GroupingDataGridView : ExtendedDataGridView
    {
        private readonly Component.DataGridViewGrouper m_Grouper;
        public Component.DataGridViewGrouper Grouper => m_Grouper;

        public GroupingDataGridView()
        {
            m_Grouper = new Component.DataGridViewGrouper(this)
            {
                SortOrder = SortOrder.Ascending
            };

            Sorted += OnDataGridViewSorted;
            
            m_Grouper.GroupButtonClick += OnGroupButtonClick;
            m_Grouper.GroupButtonPrePaint += OnGroupButtonPrePaint;
        }

        void OnDataGridViewSorted(object sender, System.EventArgs e)
        {
            m_Grouper.ResetGrouping();
        }

        public void RefreshGrouping()
        {
            m_Grouper.RefreshGrouping();
        }

        public void ShowGroupButton(GroupButtonConfiguration configuration)
        {
            m_Grouper.ShowGroupButton(configuration);
        }

        public void SetGroupOn(string propertyName)
        {
            m_Grouper.SetGroupOn(propertyName);
        }

        public void SetGroupOn(PropertyDescriptor propertyDescriptor)
        {
            m_Grouper.SetGroupOn(propertyDescriptor);
        }

        public void RemoveGrouping()
        {
            m_Grouper.RemoveGrouping();
        }

        public bool ShowGroupName
        {
            get { return m_Grouper.ShowGroupName; }
            set
            {
                m_Grouper.ShowGroupName = value;
            }
        }

        public bool ShowCount
        {
            get { return m_Grouper.ShowCount; }
            set
            {
                m_Grouper.ShowCount = value;
            }
        }

        public event EventHandler GroupingChanged;


        /// <summary>
        /// Handlers receive args whose Enabled property they may set to false to disable the
        /// button; the same args object reaches the drawing button.
        /// </summary>
        public event EventHandler<GroupButtonPrePaintEventArgs> GroupButtonPrePaint;

        public void InvokeGroupButtonPrePaint(GroupButtonPrePaintEventArgs e)
        {
            var handler = GroupButtonPrePaint;
            if (handler != null) handler(this, e);
        }

        void OnGroupButtonPrePaint(object sender, GroupButtonPrePaintEventArgs e)
        {
            InvokeGroupButtonPrePaint(e);
        }


        event EventHandler<GroupButtonClickEventArgs> m_GroupButtonClick;
        public event EventHandler<GroupButtonClickEventArgs> GroupButtonClick
        {
            add
            {
                // Ignores a delegate that is already subscribed, so each handler runs at most once
                // per click.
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

        /// <summary>
        /// Copying the delegate to a local first avoids a race if the last handler unsubscribes
        /// between the null check and the call.
        /// </summary>
        private void InvokeGroupButtonClick(GroupButtonClickEventArgs e)
        {
            var handler = m_GroupButtonClick;
            if (handler != null) handler(this, e);
        }

        void OnGroupButtonClick(object sender, GroupButtonClickEventArgs e)
        {
            InvokeGroupButtonClick(e);
        }

        private void InitializeComponent()
        {
            ((ISupportInitialize)this).BeginInit();
            SuspendLayout();
            ((ISupportInitialize)this).EndInit();
            ResumeLayout(false);
        }
    }
}
