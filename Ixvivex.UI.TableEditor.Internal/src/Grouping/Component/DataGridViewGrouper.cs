using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ixvivex.UI.TableEditor.Grouping;
using Ixvivex.UI.TableEditor.Internal.Grouping.CustomButton;

namespace Ixvivex.UI.TableEditor.Internal.Grouping.Component
{
    /// <summary>
    /// Groups the rows of a DataGridView. While a grouping is set, the grid is bound to a grouped
    /// copy of its data source, in which a group row (IGroupRow) stands before the rows of each
    /// group; the group rows are painted across the whole row with the group's name, value and
    /// count. Setting another data source on the grid groups that one.
    /// </summary>
    public class DataGridViewGrouper
    {
        private readonly DataGridView m_Grid;
        private readonly BindingSource m_GroupedSource = new BindingSource();
        private GroupedList m_GroupedList;
        private GroupingInfo m_GroupingInfo;
        private object m_OriginalDataSource;
        private GroupButtonDrawEngine m_DrawEngine;
        private Font m_GroupFont;
        private bool m_Binding;

        public DataGridViewGrouper(DataGridView grid)
        {
            if (grid == null)
                throw new ArgumentNullException("grid");

            m_Grid = grid;
            SortOrder = SortOrder.Ascending;
            ShowGroupName = true;
            ShowCount = true;

            m_Grid.DataSourceChanged += OnGridDataSourceChanged;
            m_Grid.RowPrePaint += OnGridRowPrePaint;
        }

        public DataGridView Grid
        {
            get { return m_Grid; }
        }

        /// <summary>
        /// Order of the groups by their value; None keeps the order in which the groups first occur.
        /// </summary>
        public SortOrder SortOrder { get; set; }

        public bool ShowGroupName { get; set; }

        public bool ShowCount { get; set; }

        public bool IsGrouped
        {
            get { return m_GroupingInfo != null; }
        }

        #region Events

        private event EventHandler<GroupDisplayEventArgs> m_DisplayGroup;

        /// <summary>
        /// Raised before a group row is painted. A handler that is already subscribed is not added
        /// again, since row styles subscribe on every paint.
        /// </summary>
        public event EventHandler<GroupDisplayEventArgs> DisplayGroup
        {
            add
            {
                if (m_DisplayGroup == null ||
                    !m_DisplayGroup.GetInvocationList().Contains(value))
                {
                    m_DisplayGroup += value;
                }
            }
            remove
            {
                m_DisplayGroup -= value;
            }
        }

        public event EventHandler<GroupButtonClickEventArgs> GroupButtonClick;

        public event EventHandler<GroupButtonPrePaintEventArgs> GroupButtonPrePaint;

        #endregion

        #region Grouping

        public void SetGroupOn(string propertyName)
        {
            var property = ListBindingHelper.GetListItemProperties(OriginalDataSource).Find(propertyName, true);
            if (property == null)
            {
                throw new ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "The rows have no property '{0}' to group on.", propertyName), "propertyName");
            }
            SetGroupOn(property);
        }

        public void SetGroupOn(PropertyDescriptor propertyDescriptor)
        {
            SetGroupOn(new PropertyGrouper(propertyDescriptor));
        }

        public void SetGroupOn(GroupingInfo groupingInfo)
        {
            if (groupingInfo == null)
                throw new ArgumentNullException("groupingInfo");

            m_OriginalDataSource = OriginalDataSource;
            m_GroupingInfo = groupingInfo;
            Regroup(true);
        }

        public void RemoveGrouping()
        {
            if (m_GroupingInfo == null)
            {
                return;
            }
            m_GroupingInfo = null;
            m_GroupedList = null;
            Bind(m_OriginalDataSource);
            ResetGroupButtons();
        }

        /// <summary>
        /// Reads the rows of the data source again and groups them anew.
        /// </summary>
        public void RefreshGrouping()
        {
            Regroup(true);
        }

        /// <summary>
        /// Lays the groups out again over the current rows, e.g. after the grid was sorted.
        /// </summary>
        public void ResetGrouping()
        {
            Regroup(false);
        }

        public bool IsGroupRow(int rowIndex)
        {
            return rowIndex >= 0 && rowIndex < m_Grid.Rows.Count && Helper.IsGroupRow(m_Grid, rowIndex);
        }

        /// <summary>
        /// The grid's own data source, or the one it had before it was bound to the grouped rows.
        /// </summary>
        private object OriginalDataSource
        {
            get { return ReferenceEquals(m_Grid.DataSource, m_GroupedSource) ? m_OriginalDataSource : m_Grid.DataSource; }
        }

        private void Regroup(bool reloadRows)
        {
            // Without rows to group the grouping is kept and applied once the grid gets a data
            // source.
            if (m_GroupingInfo == null || m_OriginalDataSource == null)
            {
                return;
            }

            if (m_GroupedList == null || reloadRows)
            {
                var rows = ListBindingHelper.GetList(m_OriginalDataSource) as System.Collections.IEnumerable;
                var items = rows == null ? new object[0] : rows.Cast<object>().ToArray();
                var properties = ListBindingHelper.GetListItemProperties(m_OriginalDataSource);
                if (m_GroupedList == null)
                {
                    m_GroupedList = new GroupedList(properties);
                }
                m_GroupedList.SetRows(items);
            }
            m_GroupedList.Group(m_GroupingInfo, SortOrder);

            if (!ReferenceEquals(m_GroupedSource.DataSource, m_GroupedList))
            {
                m_GroupedSource.DataSource = m_GroupedList;
            }
            if (!ReferenceEquals(m_Grid.DataSource, m_GroupedSource))
            {
                Bind(m_GroupedSource);
            }
            ResetGroupButtons();
            m_Grid.Invalidate();
        }

        private void Bind(object dataSource)
        {
            m_Binding = true;
            try
            {
                m_Grid.DataSource = dataSource;
            }
            finally
            {
                m_Binding = false;
            }
        }

        private void OnGridDataSourceChanged(object sender, EventArgs e)
        {
            if (m_Binding)
            {
                return;
            }
            // A data source set from outside replaces the rows that are grouped.
            m_OriginalDataSource = m_Grid.DataSource;
            m_GroupedList = null;
            Regroup(true);
        }

        #endregion

        #region Group rows

        private void OnGridRowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            if (m_GroupingInfo == null || !IsGroupRow(e.RowIndex))
            {
                return;
            }

            var row = m_Grid.Rows[e.RowIndex];
            var groupRow = (IGroupRow)row.DataBoundItem;
            var selected = (e.State & DataGridViewElementStates.Selected) != 0;
            var args = new GroupDisplayEventArgs(groupRow, m_GroupingInfo)
            {
                Header = m_GroupingInfo.ToString(),
                Selected = selected,
                BackColor = selected ? SystemColors.Highlight : SystemColors.ControlLight,
                ForeColor = selected ? SystemColors.HighlightText : SystemColors.ControlText,
                Font = m_GroupFont ?? (m_GroupFont = new Font(m_Grid.Font, FontStyle.Bold))
            };
            m_GroupingInfo.SetDisplayValues(args);

            var handler = m_DisplayGroup;
            if (handler != null) handler(this, args);

            // A cancelled group row is painted by the grid like any other row.
            if (args.Cancel)
            {
                return;
            }

            var bounds = new Rectangle(e.RowBounds.X, e.RowBounds.Y, m_Grid.ClientSize.Width, e.RowBounds.Height);
            using (var brush = new SolidBrush(args.BackColor))
            {
                e.Graphics.FillRectangle(brush, bounds);
            }
            using (var pen = new Pen(m_Grid.GridColor))
            {
                e.Graphics.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right, bounds.Bottom - 1);
            }

            var textBounds = bounds;
            var indent = (m_Grid.RowHeadersVisible ? m_Grid.RowHeadersWidth : 0) + 4 - m_Grid.HorizontalScrollingOffset;
            textBounds.X += indent;
            textBounds.Width -= indent;
            TextRenderer.DrawText(e.Graphics, GetGroupText(args, groupRow), args.Font, textBounds, args.ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);

            e.Handled = true;
        }

        private string GetGroupText(GroupDisplayEventArgs args, IGroupRow groupRow)
        {
            var text = args.DisplayValue;
            if (ShowGroupName && !string.IsNullOrEmpty(args.Header))
            {
                text = args.Header + ": " + text;
            }
            if (ShowCount)
            {
                text = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} ({1})", text, groupRow.Count);
            }
            return text;
        }

        #endregion

        #region Group buttons

        public void ShowGroupButton(GroupButtonConfiguration configuration)
        {
            if (m_DrawEngine != null)
            {
                ResetGroupButtons();
                m_DrawEngine.Dispose();
                m_DrawEngine.GroupButtonClick -= OnGroupButtonClick;
                m_DrawEngine.GroupButtonPrePaint -= OnGroupButtonPrePaint;
            }

            m_DrawEngine = new GroupButtonDrawEngine(configuration);
            m_DrawEngine.GroupButtonClick += OnGroupButtonClick;
            m_DrawEngine.GroupButtonPrePaint += OnGroupButtonPrePaint;
            m_DrawEngine.Initialize(this);
            m_Grid.Invalidate();
        }

        /// <summary>
        /// The buttons are kept per row index, so they are dropped whenever the group rows move.
        /// </summary>
        private void ResetGroupButtons()
        {
            if (m_DrawEngine != null)
            {
                // Dispose unhooks the grid, Initialize drops the buttons and hooks it again.
                m_DrawEngine.Dispose();
                m_DrawEngine.Initialize(this);
            }
        }

        private void OnGroupButtonClick(object sender, GroupButtonClickEventArgs e)
        {
            var handler = GroupButtonClick;
            if (handler != null) handler(this, e);
        }

        private void OnGroupButtonPrePaint(object sender, GroupButtonPrePaintEventArgs e)
        {
            var handler = GroupButtonPrePaint;
            if (handler != null) handler(this, e);
        }

        #endregion
    }
}
