/*
 * Builds the flat list a grid binds to when its rows are grouped: each group's rows follow a
 * GroupRow that carries the group's value and rows. SetRows stores the rows and Group stores the
 * grouping and the group order. Both take effect only when Layout runs, and Layout rebuilds the
 * whole list. Sorting from the grid, through ApplySortCore and RemoveSortCore, reruns Layout with
 * the new sort property, so the groups stay in place and only the rows within each group move. The
 * exposed properties wrap those of the rows and read as empty on group rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Ixvivex.UI.TableEditor.Grouping;

namespace Ixvivex.UI.TableEditor.Internal.Grouping.Component
{
    /// <summary>
    /// The rows of a data source laid out in groups: each group is a GroupRow followed by its rows.
    /// It shows the properties of the rows (empty on group rows), and sorting sorts the rows within
    /// their groups.
    /// </summary>
    internal sealed class GroupedList : BindingList<object>, ITypedList
    {
        /// <summary>
        /// This key is used in the dictionary for rows whose group value is null, since Dictionary
        /// throws on a null key; the group itself keeps null as its Value.
        /// </summary>
        private static readonly object NullGroupKey = new object();

        private readonly PropertyDescriptorCollection m_Properties;
        /// <summary>
        /// Empty until SetRows is called, so a layout before that builds an empty list.
        /// </summary>
        private object[] m_Rows = new object[0];
        private GroupingInfo m_GroupingInfo;
        private SortOrder m_GroupOrder;
        private PropertyDescriptor m_SortProperty;
        /// <summary>
        /// Kept between layouts, so Group reapplies the last sort the grid asked for.
        /// </summary>
        private ListSortDirection m_SortDirection;

        public GroupedList(PropertyDescriptorCollection rowProperties)
        {
            // Each row property is wrapped once, and the collection is made read-only by the true
            // argument.
            m_Properties = new PropertyDescriptorCollection(
                rowProperties.Cast<PropertyDescriptor>().Select(p => (PropertyDescriptor)new GroupRowPropertyDescriptor(p)).ToArray(), true);
            // Rows are added and removed in the data source, not in its grouped copy.
            AllowNew = false;
            AllowRemove = false;
        }

        public void SetRows(object[] rows)
        {
            m_Rows = rows;
        }

        public void Group(GroupingInfo groupingInfo, SortOrder groupOrder)
        {
            m_GroupingInfo = groupingInfo;
            m_GroupOrder = groupOrder;
            Layout(m_SortProperty, m_SortDirection);
        }

        /// <summary>
        /// The new layout is worked out before the list changes, so rows that cannot be sorted
        /// leave it as it was.
        /// </summary>
        private void Layout(PropertyDescriptor sortProperty, ListSortDirection sortDirection)
        {
            var groups = new List<KeyValuePair<object, List<object>>>();
            var groupsByValue = new Dictionary<object, List<object>>();
            // Groups are kept in order of first occurrence: rows with the values A, B, A give
            // group A holding the first and third rows, then group B holding the second.
            foreach (var row in m_Rows)
            {
                var value = m_GroupingInfo.GetGroupValue(row);
                List<object> groupRows;
                if (!groupsByValue.TryGetValue(value ?? NullGroupKey, out groupRows))
                {
                    groupRows = new List<object>();
                    groupsByValue.Add(value ?? NullGroupKey, groupRows);
                    groups.Add(new KeyValuePair<object, List<object>>(value, groupRows));
                }
                groupRows.Add(row);
            }

            IEnumerable<KeyValuePair<object, List<object>>> orderedGroups = groups;
            var groupComparer = Comparer<object>.Create(CompareGroupValues);
            // With SortOrder.None the groups keep that order of first occurrence.
            if (m_GroupOrder == SortOrder.Ascending)
            {
                // CompareGroupValues lets values that cannot be compared directly still be
                // ordered, by their text.
                orderedGroups = groups.OrderBy(g => g.Key, groupComparer);
            }
            else if (m_GroupOrder == SortOrder.Descending)
            {
                orderedGroups = groups.OrderByDescending(g => g.Key, groupComparer);
            }

            var layout = new List<object>();
            foreach (var group in orderedGroups)
            {
                IEnumerable<object> rows = group.Value;
                if (sortProperty != null)
                {
                    var rowComparer = Comparer<object>.Create(CompareRowValues);
                    // OrderBy is stable, so rows with equal sort values keep their order from the
                    // data source.
                    rows = sortDirection == ListSortDirection.Ascending
                        ? rows.OrderBy(r => sortProperty.GetValue(r), rowComparer)
                        : rows.OrderByDescending(r => sortProperty.GetValue(r), rowComparer);
                }
                // The lazy sort runs here. A NotSupportedException from CompareRowValues is
                // therefore thrown before the list or the stored sort changes.
                var sortedRows = rows.ToArray();
                // layout.Count is the position the group row takes in the list: with groups of 3
                // and 2 rows, the group rows sit at 0 and 4.
                layout.Add(new GroupRow(layout.Count, group.Key, sortedRows));
                layout.AddRange(sortedRows);
            }

            // The sort is stored only once the new layout has been built.
            m_SortProperty = sortProperty;
            m_SortDirection = sortDirection;
            var raiseListChangedEvents = RaiseListChangedEvents;
            // Per-item events are switched off while the list is refilled; ResetBindings then
            // sends a single reset to the bound controls.
            RaiseListChangedEvents = false;
            try
            {
                ClearItems();
                foreach (var item in layout)
                {
                    Add(item);
                }
            }
            finally
            {
                // Restored even if an add fails, so the list keeps raising events afterwards.
                RaiseListChangedEvents = raiseListChangedEvents;
            }
            ResetBindings();
        }

        private static int CompareGroupValues(object x, object y)
        {
            try
            {
                // Comparer.Default orders null before any value. It throws ArgumentException when
                // the values cannot be compared, for example when neither implements IComparable.
                return Comparer.Default.Compare(x, y);
            }
            catch (ArgumentException)
            {
                // Group values that cannot be compared are ordered by their text.
                return string.Compare(Convert.ToString(x), Convert.ToString(y), StringComparison.CurrentCulture);
            }
        }

        private static int CompareRowValues(object x, object y)
        {
            try
            {
                return Comparer.Default.Compare(x, y);
            }
            catch (ArgumentException error)
            {
                // Unlike group values, row values get no fallback to text: the sort fails as a
                // NotSupportedException carrying the comparer's message.
                throw new NotSupportedException(error.Message, error);
            }
        }

        #region Sorting

        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        protected override bool IsSortedCore
        {
            // The list counts as sorted only while a sort property is stored; RemoveSortCore
            // clears it.
            get { return m_SortProperty != null; }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return m_SortProperty; }
        }

        protected override ListSortDirection SortDirectionCore
        {
            get { return m_SortDirection; }
        }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            Layout(prop, direction);
        }

        protected override void RemoveSortCore()
        {
            // Only the property is cleared and the direction is kept, so the rows return to their
            // data-source order within each group.
            Layout(null, m_SortDirection);
        }

        #endregion

        #region ITypedList

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // The same wrapped properties are returned for any accessors, so the grid builds its
            // columns from the row properties.
            return m_Properties;
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return string.Empty;
        }

        #endregion

        /// <summary>
        /// A property of the rows that reads as empty on group rows.
        /// </summary>
        private sealed class GroupRowPropertyDescriptor : PropertyDescriptor
        {
            private readonly PropertyDescriptor m_Property;

            /// <summary>
            /// The base constructor copies the name and attributes of the wrapped property, so the
            /// columns match those of the ungrouped rows.
            /// </summary>
            public GroupRowPropertyDescriptor(PropertyDescriptor property)
                : base(property)
            {
                m_Property = property;
            }

            public override Type ComponentType
            {
                get { return m_Property.ComponentType; }
            }

            public override bool IsReadOnly
            {
                get { return m_Property.IsReadOnly; }
            }

            public override Type PropertyType
            {
                get { return m_Property.PropertyType; }
            }

            public override TypeConverter Converter
            {
                get { return m_Property.Converter; }
            }

            public override object GetValue(object component)
            {
                // Group rows have none of the row properties, so their cells read as null, and
                // SetValue and ResetValue leave them untouched.
                return component is IGroupRow ? null : m_Property.GetValue(component);
            }

            public override void SetValue(object component, object value)
            {
                if (!(component is IGroupRow))
                {
                    m_Property.SetValue(component, value);
                }
            }

            public override bool CanResetValue(object component)
            {
                return !(component is IGroupRow) && m_Property.CanResetValue(component);
            }

            public override void ResetValue(object component)
            {
                if (!(component is IGroupRow))
                {
                    m_Property.ResetValue(component);
                }
            }

            public override bool ShouldSerializeValue(object component)
            {
                return !(component is IGroupRow) && m_Property.ShouldSerializeValue(component);
            }
        }
    }

    /// <summary>
    /// The row that heads a group.
    /// </summary>
    internal sealed class GroupRow : IGroupRow
    {
        /// <summary>
        /// index is the group row's position in the grouped list, and rows holds the group's rows
        /// in their sorted order.
        /// </summary>
        public GroupRow(int index, object value, object[] rows)
        {
            Index = index;
            Value = value;
            Rows = rows;
        }

        public int Index { get; private set; }

        public object Value { get; private set; }

        public int Count
        {
            // Never zero, since Layout makes a group only for a row that falls in it.
            get { return Rows.Length; }
        }

        public object[] Rows { get; private set; }
    }
}
