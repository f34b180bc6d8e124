/*
 * DataGridView subclass that hands two situations to callbacks set by its owner: sorts the bound
 * data cannot support, and the pre-paint of each row, where a parameter list describing the row
 * goes to the row-style callback. Both callbacks are optional. When they are unset, the caught
 * sort failures are dropped silently and pre-paint adds nothing to the base grid.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.UI.TableEditor.Internal
{
    /// <summary>
    /// Extended DataGridView supporting RowStylePrePaint callbacks as well as
    /// overriding the standard DataGridView behavior when it comes to unsupported
    /// sort-operations, such as sorting custom BindingData sources exposing objects
    /// without identical implementation of the IComparable-Interface contracts.
    /// </summary>
    public class ExtendedDataGridView : DataGridView
    {
        /// <summary>
        /// Only NotSupportedException is caught and its message passed on; any other exception from
        /// the base sort still propagates.
        /// </summary>
        public override void Sort(DataGridViewColumn dataGridViewColumn, System.ComponentModel.ListSortDirection direction)
        {
            try
            {
                base.Sort(dataGridViewColumn, direction);
            }
            catch (NotSupportedException error)
            {
                if (OnSortErrorAction != null)
                {
                    OnSortErrorAction(error.Message);
                }
            }
        }

        /// <summary>
        /// The base pre-paint runs first, so RowPrePaint subscribers run before the row styles. The
        /// parameters carry the graphics, bounds, selected and even flags and the index. The bound
        /// item is added only when the binding has a current position and the row has an item.
        /// </summary>
        protected override void OnRowPrePaint(DataGridViewRowPrePaintEventArgs e)
        {                        
            base.OnRowPrePaint(e);

            if (RowStylePrePaintAction != null)
            {
                var parameters = new List<IParameter>()
                {
                    new Parameter("ixvivex.ui.tableEditor.parameters.graphics", e.Graphics),
                    new Parameter("ixvivex.ui.tableEditor.parameters.rowBounds", e.RowBounds),
                    new Parameter("ixvivex.ui.tableEditor.parameters.isSelected", e.IsSelected()),
                    new Parameter("ixvivex.ui.tableEditor.parameters.isEven", e.IsEvenRow()),
                    new Parameter("ixvivex.ui.tableEditor.parameters.rowIndex", e.RowIndex),
                };

                if (this.Rows.Count >= e.RowIndex && this.GetCurrencyManagerPosition() > -1)
                {
                    // populate DataBoundItem if needed
                    var dataBoundItem = this.Rows[e.RowIndex].DataBoundItem;

                    if (dataBoundItem != null)
                    {
                        parameters.Add(new Parameter("ixvivex.ui.tableEditor.parameters.dataBoundItem", dataBoundItem));
                    }
                }

                RowStylePrePaintAction(parameters);
            }
        }

        public Action<IEnumerable<IParameter>> RowStylePrePaintAction { get; set; }
        public Action<string> OnSortErrorAction { get; set; }
    }
}
