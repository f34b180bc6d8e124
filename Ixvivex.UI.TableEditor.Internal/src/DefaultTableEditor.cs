/*
 * Hosts a DataGridView inside a docked panel and exposes it through ITableEditor. A factory or
 * caller builds the editor, then calls the Configure overloads to attach a resolver, a selection
 * provider and a TableEditorConfiguration that sets grid options, explicit columns and row styles.
 * Assigning DataSource binds the data and hooks up selection and data-error handling, and the
 * grid's own events are translated into the editor's CellFormatting, CellContentDoubleClick and
 * SelectionChanged events. Row styles obtained from the resolver run during each row's pre-paint
 * through the grid's callback. The resolver must be configured before the configuration, because
 * columns and row styles are created through it.
 */
using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.Workbench;
using System.Windows.Forms;

namespace Ixvivex.UI.TableEditor.Internal
{
    [TableEditor("ixvivex.ui.tableEditor.default", "ixvivex.ui.tableEditor.internal", typeof(DefaultTableEditor))]
	internal class DefaultTableEditor : 
        Panel, 
        ITableEditor
    {
        private readonly IIconResourceService m_IconResourceService;
        private readonly ILabelDecoratorService m_LabelDecoratorService;
        /// <summary>
        /// Supplies the context-menu items for a row's bound object; it is called on every
        /// context-menu request for a data row.
        /// </summary>
        private readonly IToolbarFactory m_ToolStripFactory;
        private readonly ILogProvider m_LogProvider;

        /// <summary>
        /// One menu instance reused for every data row; its items are replaced each time a row's
        /// menu is requested.
        /// </summary>
        private ContextMenuStrip m_ContextMenu;
        private ISelectionProvider m_SelectionProvider;
        private ITableEditorTypeResolver m_Resolver;

        private DataGridView m_DataGridView;

	    /// <summary>
	    /// Created on first access, filled by InitializeRowStyles and read for every painted row,
	    /// both here and by subclasses that supply their own row-style callback.
	    /// </summary>
	    protected List<ITableEditorRowStyle> RowStyles
	    {
            get { return m_RowStyles ?? (m_RowStyles = new List<ITableEditorRowStyle>()); }
	    }

	    private List<ITableEditorRowStyle> m_RowStyles;

        public DefaultTableEditor()
        {
            InitializeVisualComponents();
        }

        public DefaultTableEditor(
            IIconResourceService iconResourceService, 
            ILabelDecoratorService labelDecoratorService,
            IToolbarFactory toolbarFactory,
            ILogProvider logProvider)
        {
            m_IconResourceService = iconResourceService;
            m_LabelDecoratorService = labelDecoratorService;
            m_ToolStripFactory = toolbarFactory;
            m_LogProvider = logProvider;
            InitializeVisualComponents();  // Configured at run-time after instantiation of new object
        }

        /// <summary>
        /// Runs from both constructors and calls the virtual CreateDataGradView, so a subclass
        /// override executes before the subclass constructor body and cannot rely on state set
        /// there.
        /// </summary>
        private void InitializeVisualComponents()
        {
            Dock = DockStyle.Fill;

            m_DataGridView = CreateDataGradView();

            m_DataGridView.Dock = DockStyle.Fill;
            m_DataGridView.CellContextMenuStripNeeded += OnCellContextMenuStripNeeded;
            m_ContextMenu = new ContextMenuStrip();
            m_DataGridView.ContextMenuStrip = m_ContextMenu;

            // Columns are generated from the data source until a configuration with explicit
            // columns turns this off.
            m_DataGridView.AutoGenerateColumns = true;
            m_DataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            m_DataGridView.CellFormatting += OnCellFormatting;
            m_DataGridView.CellContentDoubleClick += OnCellContentDoubleClick;
            Controls.Add(m_DataGridView);
        }

        /// <summary>
        /// Factory hook for the grid. The returned grid gets the row pre-paint callback that runs
        /// the row styles, and the sort-error callback that logs unsupported sorts as warnings.
        /// </summary>
        protected virtual DataGridView CreateDataGradView()
        {
            return new ExtendedDataGridView()
            {
                RowStylePrePaintAction = ApplyRowStyles,
                OnSortErrorAction = x => Log.Warn(x)
            };
        }
        
        private void ApplyRowStyles(IEnumerable<IParameter> parameters)
        {
            // ReSharper disable once LoopCanBeConvertedToQuery
            foreach (var rowStyle in RowStyles)
                rowStyle.ApplyStyle(parameters);
        }

        /// <summary>
        /// Write-once: the first non-null provider is kept, and any later call throws
        /// WriteOnceViolatedException, even with the same provider. Without a provider, selection
        /// is still raised as an event but not pushed anywhere.
        /// </summary>
        public void Configure(ISelectionProvider selectionProvider)
        {
            if (selectionProvider == null) throw new ArgumentNullException("selectionProvider");

            if (m_SelectionProvider == null)
            {
                m_SelectionProvider = selectionProvider;
            }
            else throw new WriteOnceViolatedException("m_SelectionProvider");
        }

        /// <summary>
        /// Unlike the selection provider, the resolver may be replaced by a later call. It must be
        /// set before Configure(TableEditorConfiguration) whenever that configuration has columns
        /// or a theme, since both are resolved through it.
        /// </summary>
        public void Configure(ITableEditorTypeResolver tableEditorTypeResolver)
        {
            if (tableEditorTypeResolver == null) throw new ArgumentNullException("columnTypeResolver");
            m_Resolver = tableEditorTypeResolver;
        }

        /// <summary>
        /// Row selection is forced to full rows and columns always fill the width, whatever cfg
        /// says. Columns and row styles are added, not replaced, so a second call with explicit
        /// columns or a theme adds a second set.
        /// </summary>
        public void Configure(TableEditorConfiguration cfg)
        {
            m_Configuration = cfg;

            // Uniform settings
            m_DataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            m_DataGridView.AllowUserToOrderColumns = cfg.AllowUserToOrderColumns;
            m_DataGridView.AllowUserToResizeColumns = cfg.AllowUserToResizeColumns;
            m_DataGridView.ReadOnly = !cfg.AllowUserToEditTable;
            m_DataGridView.MultiSelect = cfg.MultiSelect;
            m_DataGridView.RowHeadersVisible = cfg.RowHeaderVisible;
            m_DataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // Explicit Columns?
            if (cfg.Columns.Count > 0)
            {
                // With explicit columns, auto-generation stops, so only the configured columns
                // appear, each bound through its DataPropertyName.
                m_DataGridView.AutoGenerateColumns = false;
                InitializeColumns(cfg.Columns);
            }

            // Row Styles and Colors
            if (cfg.Theme != null)
            {
                InitializeRowStyles(cfg.Theme);

                // The new style copies the current default style but uses transparent backgrounds,
                // including for selected cells. Cells therefore do not paint over what the row
                // styles draw during pre-paint.
                m_DataGridView.DefaultCellStyle = new DataGridViewCellStyle(m_DataGridView.DefaultCellStyle)
                {
                    BackColor = System.Drawing.Color.Transparent,
                    SelectionBackColor = System.Drawing.Color.Transparent
                };
            }
        }

        private void InitializeRowStyles(TableEditorThemeConfiguration cfg)
        {
            foreach (var rowCgf in cfg.RowStyleConfigurations)
            {
                // One style is created per configured entry, in configuration order, which is also
                // the order the styles are applied when a row is painted.
                var rowStyle = m_Resolver.GetRowStyle(rowCgf.TypeId, rowCgf);
                RowStyles.Add(rowStyle);
            }
        }

        private void InitializeColumns(IEnumerable<TableEditorColumnConfiguration> columns)
        {
            foreach (var cfg in columns)
            {
                var column = m_Resolver.GetConfiguredColumn(cfg);
                TryConfigureAndAddColumn(column);
            }
        }

        /// <summary>
        /// Columns from the resolver must be DataGridViewColumn subclasses; the ITableEditorColumn
        /// settings are copied onto the grid column before it is added. Any other type is logged
        /// and raises PlatformConfigurationException, which stops the remaining configured columns
        /// from being added.
        /// </summary>
        private void TryConfigureAndAddColumn(ITableEditorColumn column)
        {
            if (column == null) throw new ArgumentNullException("column");

            var dgvColumn = column as DataGridViewColumn;
            if (dgvColumn != null)
            {
                dgvColumn.Name           = column.Name;
                dgvColumn.HeaderText     = column.HeaderText;
                dgvColumn.DataPropertyName = column.PropertyRef;
                dgvColumn.ReadOnly       = column.ReadOnly;
                dgvColumn.ToolTipText    = column.ToolTipText;
                // The mode is mapped by its name, so a value named Fill becomes
                // DataGridViewAutoSizeColumnMode.Fill; a name with no matching member makes
                // Enum.Parse throw ArgumentException.
                dgvColumn.AutoSizeMode   = (DataGridViewAutoSizeColumnMode) 
                    Enum.Parse(typeof (DataGridViewAutoSizeColumnMode), column.AutoSizeMode.ToString());
                m_DataGridView.Columns.Add(dgvColumn);
            }
            else
            {
                var errorMsg = String.Format( System.Globalization.CultureInfo.InvariantCulture, 
                    "Column {0} is not of required type {1}.", column.GetType(), typeof(DataGridViewColumn));
                Log.Error(errorMsg);
                throw new PlatformConfigurationException(errorMsg);
            }
        }

        /// <summary>
        /// Forwards to the selection provider when one was configured; otherwise it does nothing.
        /// </summary>
        private void Select(params object[] objects)
        {
            if (m_SelectionProvider != null)
            {
                m_SelectionProvider.Select(objects);
            }
        }

        /// <summary>
        /// Moves the grid's focus to the right-clicked cell. A negative column index (row header)
        /// selects the row without changing the current cell, and a negative row index only clears
        /// the selection.
        /// </summary>
        private void TrySelectRowAndCell(int rowIndex, int columnIndex)
        {
            m_DataGridView.ClearSelection();

            if (columnIndex >= 0 && rowIndex >= 0)
                m_DataGridView.CurrentCell = m_DataGridView.Rows[rowIndex].Cells[columnIndex];

            if (rowIndex >= 0)
                m_DataGridView.Rows[rowIndex].Selected = true;
        }

        #region Implementation of ITableEditor

        public object DataSource
        {
            get
            {
                return m_DataGridView.DataSource;
            }
            set
            {
                // Handlers are removed before being added, so assigning DataSource repeatedly
                // leaves exactly one subscription for each instead of one per assignment.
                m_DataGridView.DataSource = value;
                m_DataGridView.SelectionChanged -= OnSelectionChanged;
                m_DataGridView.DataError -= OnDataError;
                m_DataGridView.SelectionChanged += OnSelectionChanged;
                m_DataGridView.DataError += OnDataError;
            }
        }

        private TableEditorConfiguration Configuration
        {
            get { return m_Configuration ?? (m_Configuration = new TableEditorConfiguration()); }
        }

        /// <summary>
        /// Lazy iterator over the grid's selected rows that skips rows without a bound item. The
        /// selection is read when the result is enumerated, not when the property is read.
        /// </summary>
        public IEnumerable<object> SelectedItems
        {
            get
            {
                foreach (DataGridViewRow row in m_DataGridView.SelectedRows)
                {
                    if (row.DataBoundItem != null)
                    {
                        yield return row.DataBoundItem;
                    }
                }

                yield break;
            }
        }

        //*** Cell Formatting ******************************************************************
        public event EventHandler<TableEditorCellFormattingEventArgs> CellFormatting;

        public event EventHandler<TableEditorCellContentDoubleClickEventArgs> CellContentDoubleClick;

        private void OnCellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            RaiseTableEditorCellContentDoubleClick(new TableEditorCellContentDoubleClickEventArgs()
            {
                RowIndex = e.RowIndex,
                ColumnIndex = e.ColumnIndex
            });
        }

        private void RaiseTableEditorCellContentDoubleClick(TableEditorCellContentDoubleClickEventArgs args)
        {
            EventHandler<TableEditorCellContentDoubleClickEventArgs> handler = CellContentDoubleClick;
            if (CellContentDoubleClick != null) handler(this, args);
        }

        /// <summary>
        /// Forwards every grid formatting request, wrapping the column index and the original grid
        /// arguments.
        /// </summary>
        protected virtual void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            RaiseTableEditorCellFormatting(new TableEditorCellFormattingEventArgs(e.ColumnIndex, e));
        }

        protected virtual void RaiseTableEditorCellFormatting(TableEditorCellFormattingEventArgs e)
        {
            var handler = CellFormatting;
            if (handler != null) handler(this, e);
        }


// Selection Changed

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            // A position of -1 means the bound BindingSource has no current item. For data sources
            // that are not a BindingSource, the helper returns 0, so this check passes.
            if (m_DataGridView.GetCurrencyManagerPosition() == -1)
            {
                // Cannot query for objects when no point bound objects exists.
                return;
            }

            if (m_DataGridView.CurrentRow == null)
            {
                return;
            }

            if (m_DataGridView.CurrentRow.DataBoundItem == null)
            {
                return;
            }

            // Only the current row's item is reported, even when MultiSelect allows several
            // selected rows. Listeners get the event first, then the selection provider.
            var rowObject = m_DataGridView.CurrentRow.DataBoundItem;
            {
                RaiseSelectionChanged(new TableEditorSelectionChangedEventArgs(rowObject));
                Select(rowObject);
            }
        }

        public event EventHandler<TableEditorSelectionChangedEventArgs> SelectionChanged;

        protected virtual void RaiseSelectionChanged(TableEditorSelectionChangedEventArgs e)
        {
            var handler = SelectionChanged;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Header clicks (row index below zero) get a new empty menu, so the shared row menu is not
        /// shown. For a data row, the row is selected, the shared menu's items are rebuilt for that
        /// row's bound object, and the object is pushed to the selection provider.
        /// </summary>
        private void OnCellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
        {
            if (e.RowIndex < 0 && e.ColumnIndex < 0)
            {
                e.ContextMenuStrip = new ContextMenuStrip();
            }

            if (e.RowIndex < 0)
            {
                e.ContextMenuStrip = new ContextMenuStrip();
                return;
            }

            TrySelectRowAndCell(e.RowIndex, e.ColumnIndex);

            var obj = m_DataGridView.Rows[e.RowIndex].DataBoundItem;

            DisposeToolStripItems();
            m_ContextMenu.Items.Clear();
            m_ContextMenu.Items.AddRange(m_ToolStripFactory.CreateToolbarItems(obj));

            e.ContextMenuStrip = m_ContextMenu;
            Select(obj);
        }

        /// <summary>
        /// Walks the menu items by index and disposes them; it is called before Items.Clear, which
        /// only removes them.
        /// </summary>
        private void DisposeToolStripItems()
        {
            // take care disposing strip contained items ...
            for (var i = 0; i < m_ContextMenu.Items.Count; i++)
            {
                m_ContextMenu.Items[i].Dispose();
            }
        }

        /// <summary>
        /// Created on first use from the log provider and named after the runtime type, so a
        /// subclass logs under its own type.
        /// </summary>
        protected ILog Log
        {
            get { return m_Log ?? (m_Log = m_LogProvider.GetLogger(GetType())); }
        }

        /// <summary>
        /// With a DataError handler attached, the DataGridView does not show its default error
        /// dialog; the failure is logged instead.
        /// </summary>
        private void OnDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            Log.Error(e.Exception.Message, e.Exception.InnerException);
        }

        private TableEditorConfiguration m_Configuration;
        private ILog m_Log;

        #endregion
    }
}
