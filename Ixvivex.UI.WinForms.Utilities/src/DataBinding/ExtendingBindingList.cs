using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.WinForms.Utilities.Properties;

namespace Ixvivex.UI.WinForms.Utilities.DataBinding
{
	/// <summary>
	/// Represents a collection that provides additional change notifications.
	/// </summary>
	/// <typeparam name="T">The type of elements in the collection.</typeparam>
	/// <remarks>
	/// <para>
	/// The Ixvivex UI <see cref="ExtendingBindingList{T}"/> class is an alternative to the
	/// .NET <see cref="BindingList{T}"/> class that does not throw an exception when an item
	/// in the underlying collection is changed while some binding or sorting operation is
	/// suspended, e. g. when <see cref="BindingSource.SuspendBinding"/> is called.
	/// </para>
	/// <para>
	/// Furthermore, the collection supports advanced filtering that can be controlled with
	/// the <see cref="Filter"/> property.
	/// </para>
	/// <para>
	/// To match elements whose value equals the specified value ignoring case, use the equals
	/// '=' operator e.g.:
	/// <code>Name='vale'</code>
	/// </para>
	/// <para>
	/// To match elements that contain not the specified value, use the unequal '!=' operator:
	/// <code>Name!='vale'</code>
	/// </para>
	/// <para>
	/// To match elements of a value which is numeric, use any operator and use the corresponding value:
	/// <code>Capacity &gt;= '3'</code>
	/// </para>
	/// <para>
	/// Note that both "." and "," are accepted as decimal separator in numbers; they are
	/// converted to the <see cref="NumberFormatInfo.NumberDecimalSeparator"/> of the current culture.
	/// </para>
	/// <para>
	/// For properties which are of type <see cref="Enum"/>, the supported filter operations are:
	/// <code>=</code> and <code>!=</code>.
	/// </para>
	/// <para>
	/// An example for using a <see cref="Nullable{T}"/> compatible type:
	/// <code>EndDate = 'NULL'</code>
	/// </para>
	/// <para>
	/// To combine filters, use the following operators:
	/// <code>AND</code>, <code>OR</code>
	/// </para>
	/// <example>
	/// <code>Name!='vale' AND State='Open' OR State='New'</code>
	/// </example>
	/// </remarks>
	[Experimental]
	public class ExtendingBindingList<T> : BindingList<T>, IBindingListView
	{
        /// <summary>
        /// Shape shared by the static type-dispatching MatchesFilter and the plain equality used
        /// for NULL, so either can be chosen per condition.
        /// </summary>
        private delegate bool MatchFilter(object propertyValue, object filterValue, FilterParseResult parseResult);

        /// <summary>
        /// Without a binding source, property lookups use only the properties of T.
        /// </summary>
        public ExtendingBindingList()
		{
		}

		/// <summary>
		/// BindingList wraps initialValues rather than copying it, so its concrete type decides
		/// whether ApplySortCore can sort in place.
		/// </summary>
		public ExtendingBindingList(IList<T> initialValues, ExtendingBindingSource bindingSource)
			: base(initialValues)
		{
			m_BindingSource = bindingSource;
			// Data errors from the binding source are received here and ignored.
			m_BindingSource.DataError += OnBindingSourceDataError;
		}

		/// <summary>
		/// index refers to the visible list. The item is read before removal so the same instance
		/// can also be dropped from UnfilteredList while a filter is active.
		/// </summary>
		protected override void RemoveItem(int index)
		{
			var item = Items[index];
			base.RemoveItem(index);

			if (IsFiltered)
			{
				UnfilteredList.Remove(item);
			}
		}

		/// <summary>
		/// index refers to the visible list. While a filter is active the same instance is also
		/// replaced in UnfilteredList.
		/// </summary>
		protected override void SetItem(int index, T item)
		{
			if (IsFiltered)
			{
				int unfilteredIndex = UnfilteredList.IndexOf(Items[index]);
				if (unfilteredIndex >= 0)
				{
					UnfilteredList[unfilteredIndex] = item;
				}
			}
			base.SetItem(index, item);
		}

		protected override bool SupportsChangeNotificationCore
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// While filtered, every new item is appended to UnfilteredList regardless of index, and
		/// enters the visible list only if it matches the current filter.
		/// </summary>
		protected override void InsertItem(int index, T item)
		{
			if (IsFiltered)
			{
				UnfilteredList.Add(item);
				if (MatchesFilter(item))
				{
					base.InsertItem(index, item);
				}
			}
			else
			{
				base.InsertItem(index, item);
			}
		}

		/// <summary>
		/// Gets the sort property descriptor.
		/// </summary>
		/// <value>
		/// A <see cref="PropertyDescriptor"/> representing the sort property descriptor.
		/// </value>
		protected override PropertyDescriptor SortPropertyCore
		{
			get
			{
				return m_SortPropertyValue;
			}
		}

		/// <summary>
		/// Gets the current sort direction.
		/// </summary>
		/// <value>
		/// One of the <see cref="ListSortDirection"/> values.
		/// </value>
		protected override ListSortDirection SortDirectionCore
		{
			get
			{
				return m_SortDirectionValue;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the list supports sorting.
		/// </summary>
		/// <value>
		/// Always returns true.
		/// </value>
		protected override bool SupportsSortingCore
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the list supports searching.
		/// </summary>
		/// <value>
		/// Always returns true.
		/// </value>
		protected override bool SupportsSearchingCore
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="ExtendingBindingList{T}"/>
		/// is sorted.
		/// </summary>
		/// <value>
		/// true if the list is sorted; otherwise, false.
		/// </value>
		protected override bool IsSortedCore
		{
			get
			{
				return m_IsSorted;
			}
		}

		/// <summary>
		/// Throws a <see cref="NotSupportedException"/>, since removing the sort is not supported.
		/// </summary>
		public void RemoveSort()
		{
			RemoveSortCore();
		}

		/// <summary>
		/// Sorts this list with a specified property descriptor and a sort direction.
		/// </summary>
		/// <param name="prop">The property descriptor that describes the property to sort.</param>
		/// <param name="direction">The sort direction.</param>
		/// <exception cref="NotSupportedException">The sort property is not supported (when IComparable is not implemented).</exception>
		/// <exception cref="InvalidOperationException">The inner list could not be sorted.</exception>
		/// <remarks>
		/// <para>
		/// The inner list is sorted in ascending or descending order. The list can only be sorted
		/// if it is of type <see cref="List{T}"/> or of type <c>T[]</c>, otherwise a
		/// <see cref="InvalidOperationException"/> is thrown.
		/// </para>
		/// <para>
		/// The <paramref name="prop"/> must contain a type that implements <see cref="IComparable"/>,
		/// otherwise a <see cref="NotSupportedException"/> is thrown.
		/// </para>
		/// <para>
		/// When sorting is applied, a <see cref="ListChangedEventArgs"/> is raised with the
		/// <see cref="ListChangedEventArgs.ListChangedType"/> set to <see cref="ListChangedType.Reset"/>
		/// to inform the consumer that the whole list has changed.
		/// </para>
		/// </remarks>
		protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
		{
			// The interface is looked up by its simple name, so a type implementing only the
			// generic IComparable<T> does not qualify.
			if (prop.PropertyType.GetInterface(typeof(IComparable).Name) != null)
			{
				m_SortPropertyValue = prop;
				m_SortDirectionValue = direction;

				if (prop.PropertyType.GetInterface(typeof(IComparable).Name) != null)
				{
					// Sorting happens in place on Items; the parameterless constructor yields a
					// List<T>, a wrapped list keeps its own type.
					List<T> items = Items as List<T>;
					if (items != null)
					{
						items.Sort(GetComparison(prop, direction));
					}
					else
					{
						T[] array = Items as T[];
						if (array != null)
						{
							Array.Sort(array, GetComparison(prop, direction));
						}
						else
						{
							throw new InvalidOperationException("Can only sort, if the inner list is either a List<T> or an array T[]");
						}
					}
				}

				// Reset with index -1 makes bound controls reread the whole list instead of single
				// rows.
				m_IsSorted = true;
				OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
			}
			else
			{
				throw new NotSupportedException("Cannot sort by " + prop.Name + ", because " + prop.PropertyType.FullName + " does not implement IComparable");
			}
		}

        /// <summary>
        /// Null values sort first ascending and last descending; two nulls are equal. Ascending,
        /// values 3, null, 1 become null, 1, 3. This relies on CompareTo(null) returning a positive
        /// number.
        /// </summary>
        private static Comparison<T> GetComparison(PropertyDescriptor prop, ListSortDirection direction)
        {
            return (x, y) =>
                {
                    var xVal = prop.GetValue(x);
                    var yVal = prop.GetValue(y);

                    if (xVal != null)
                    {
                        return (((IComparable)prop.GetValue(x)).CompareTo(prop.GetValue(y)) * (direction == ListSortDirection.Descending ? -1 : 1));
                    }
                    else if (yVal != null)
                    {
                        return (((IComparable)prop.GetValue(y)).CompareTo(prop.GetValue(x)) * (direction == ListSortDirection.Descending ? 1 : -1));
                    }
                    else
                    {
                        return 0;
                    }
                };
        }

        /// <summary>
        /// Throws a <see cref="NotSupportedException"/>.
        /// </summary>
        protected override void RemoveSortCore()
		{
			throw new NotSupportedException("Remove sorting is not supported yet.");
		}

		/// <summary>
		/// Searches the sorted list for an item.
		/// </summary>
		/// <param name="prop">A <see cref="PropertyDescriptor"/> to search for.</param>
		/// <param name="key">The value of the <paramref name="prop"/> to match.</param>
		/// <returns>
		/// The index of the item with the specified property descriptor (prop) and key; otherwise -1.
		/// </returns>
		protected override int FindCore(PropertyDescriptor prop, object key)
		{
			// Linear search over the visible items only, so the list need not be sorted and hidden
			// items are never found. A null key always yields -1, even if some property value is
			// null.
			if (key != null)
			{
				for (int i = 0; i < Count; ++i)
				{
					T item = Items[i];
					if (Equals(prop.GetValue(item), key))
					{
						return i;
					}
				}
			}

			return -1;
		}

		/// <summary>
		/// Searches for the index of the item that has the specified property descriptor with the
		/// specified value.
		/// </summary>
		/// <param name="propertyName">A property name to match.</param>
		/// <param name="key">The value of the <paramref name="propertyName"/> to match.</param>
		/// <returns>
		/// The zero-based index of the item with the specified property descriptor and key; otherwise -1.
		/// </returns>
		public int Find(string propertyName, object key)
		{
			// The property name is matched ignoring case; an unknown name yields -1 rather than an
			// exception.
			PropertyDescriptor prop = GetPropertyDescriptor(propertyName, true);
			if (prop != null)
			{
				return FindCore(prop, key);
			}
			else
			{
				return -1;
			}
		}

		/// <summary>
		/// Gets a value indicating whether filtering is supported.
		/// </summary>
		/// <value>
		/// Whether filtering is supported.
		/// </value>
		/// <returns>
		/// Always <see langword="true"></see>.
		/// </returns>
		public bool SupportsFiltering
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets the unfiltered inner list.
		/// </summary>
		/// <value>
		/// The unfiltered inner list.
		/// </value>
		public IList<T> UnfilteredList
		{
			get
			{
				return m_UnfilteredList;
			}
		}

		/// <summary>
		///  Gets a value indicating whether the data source is currently filtered or not.
		/// </summary>
		/// <returns>
		///   true if the data source is currently filtered; otherwise, false.
		/// </returns>
		public bool IsFiltered
		{
			get
			{
				// Derived from the filter text alone: null or empty means unfiltered.
				return !String.IsNullOrEmpty(m_Filter);
			}
		}

		/// <summary>
		/// Represents a filter to apply to the list.
		/// </summary>
		/// <value>
		/// The filter to apply to the list.
		/// </value>
		/// <remarks>
		/// <para>
		/// The filter must be specified in the following format:
		/// </para>
		/// <code>
		/// [PropertyName] [Operator] 'Value' ...
		/// </code>
		/// <para>
		/// The filter supports any property name.
		/// </para>
		/// <para>
		/// String values are compared ignoring case.
		/// </para>
		/// <para>
		/// The goal of filtering is to reduce the data presented to the application.
		/// </para>
		/// <para>
		/// Conditions can be combined with the AND and OR operators.
		/// </para>
		/// <para>
		/// Use the NULL keyword to check if a property is null or not.
		/// </para>
		/// </remarks>
		/// <exception cref="ArgumentException">
		/// The filter could not be parsed.
		/// </exception>
		public string Filter
		{
			get
			{
				return m_Filter;
			}
			set
			{
				if (m_Filter != value)
				{
					try
					{
						// Events stay off while Items is rebuilt, so bound controls see only the
						// single reset at the end.
						RaiseListChangedEvents = false;

						if (string.IsNullOrEmpty(value))
						{
							RemoveFilter();
						}

						if (!string.IsNullOrEmpty(value))
						{
							if (FilterParser.TryParse(CultureInfo.CurrentCulture, value, out m_FilterParseResults))
							{
								// Snapshot only on the first filter. When already filtered, Items
								// holds just the matching subset while UnfilteredList holds
								// everything, so copying Items would lose the hidden items.
								if (!IsFiltered)
								{
									UnfilteredList.Clear();
									UnfilteredList.AddRange(Items);
								}
								// Stored before the rebuild, so RemoveFilter can restore the
								// items if ApplyFilter throws.
								m_Filter = value;
								ClearItems();
								ApplyFilter();
							}
							else
							{
								throw new ArgumentException("Filter is not in the format: PropertyName [!]=[<|>] 'Value' [AND|OR] [(] [PropertyName [!]=[<|>] 'Value'] [)] ...");
							}
						}

						RaiseListChangedEvents = true;
						ResetBindings();
					}
					catch (Exception)
					{
						// Any failure, including an unknown property name or a value that cannot
						// be converted, calls RemoveFilter before the exception propagates.
						RemoveFilter();
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Applies the current filter to the collection.
		/// </summary>
		/// <remarks>
		/// Use this method after you have added items dynamically to the
		/// collection.
		/// </remarks>
		public void RefreshFilter()
		{
			// Rebuilds the visible items from UnfilteredList with the current parse results, e.g.
			// after items in it changed so that they now match or no longer match.
			if (!IsFiltered)
			{
				return;
			}
			RaiseListChangedEvents = false;

			ClearItems();
			ApplyFilter();

			RaiseListChangedEvents = true;
			ResetBindings();
		}

		/// <summary>
		/// An InvalidOperationException thrown by a ListChanged handler does not propagate; the
		/// owning binding source is resumed instead.
		/// </summary>
		protected override void OnListChanged(ListChangedEventArgs e)
		{
            try
			{
                base.OnListChanged(e);
			}
			catch (InvalidOperationException)
			{
				// Swallow errors
				if (m_BindingSource != null)
				{
					m_BindingSource.ResumeBinding();
				}
			}
		}

		private void OnBindingSourceDataError(object sender, BindingManagerDataErrorEventArgs e)
		{
			// intentionally left blank
		}

		/// <summary>
		/// Applies the current filter to the collection.
		/// </summary>
		private void ApplyFilter()
		{
			// Items.Add bypasses InsertItem, so matches are not added to UnfilteredList a second
			// time and no per-item events fire. The visible order follows UnfilteredList, not an
			// earlier sort.
			foreach (var item in UnfilteredList)
			{
				if (MatchesFilter(item))
				{
					Items.Add(item);
				}
			}
		}

		/// <summary>
		/// Conditions are combined in the order of the parse results, which is the reverse of the
		/// text, with no precedence between AND and OR. For A AND B OR C the results are C, B(OR),
		/// A(AND), giving A AND (B OR C).
		/// </summary>
		private bool MatchesFilter(T item)
		{
			bool result = false;

			for (int i = 0; i < m_FilterParseResults.Count; i += 1)
			{
				FilterParseResult parseResult = m_FilterParseResults[i];

				// Property names here must match exactly, including case, unlike Find.
				PropertyDescriptor property = GetPropertyDescriptor(parseResult.Property);
				if (property != null)
				{
					object propValue = property.GetValue(item);
					bool match;
					MatchFilter matchFilter = MatchesFilter;

					object parameterValue;
					// NULL is recognised in any letter case. For value types the filter compares
					// against the default instance, so an int property holding 0 matches NULL; for
					// Nullable<T> that default is null.
					if (parseResult.Value.ToUpperInvariant() == "NULL")
					{
						if (property.PropertyType.IsValueType)
						{
							parameterValue = Activator.CreateInstance(property.PropertyType);
							matchFilter = (v1, v2, _) => Object.Equals(v1, v2);
						}
						else
						{
							parameterValue = null;
							matchFilter = (v1, v2, _) => Object.Equals(v1, v2);
						}

						// Only = and != are allowed with NULL; any other operator throws.
						switch (parseResult.Operator)
						{
							case Operator.Equal:
								match = matchFilter(propValue, parameterValue, parseResult);
								break;
							case Operator.Unequal:
								match = !matchFilter(propValue, parameterValue, parseResult);
								break;
							default:
								throw new NotSupportedException(Resources.MatchesFilterOperatorNotSupported);
						}
					}
					else
					{
						TypeConverter converter;
						// Properties declared as object keep the value text as a string; the
						// comparison then depends on the runtime type of the property value.
						if (property.PropertyType == typeof(object))
						{
							converter = new StringConverter();
						}
						else
						{
							converter = TypeDescriptor.GetConverter(property.PropertyType);
						}
						// A value that cannot be converted to the property type throws out of the
						// Filter setter.
						parameterValue = converter.ConvertFromString(parseResult.Value);

						match = matchFilter(propValue, parameterValue, parseResult);
					}

					// Catenation is the connector written after this condition in the text. A
					// condition without one replaces the accumulated result, so the first
					// processed condition, the last one written, starts the result.
					switch(parseResult.Catenation)
					{
						case Catenation.And:
							result &= match;
							break;

						case Catenation.Or:
							result |= match;
							break;

						default:
							result = match;
							break;
					}
				}
				else
				{
					throw new ArgumentException(String.Format("The property name '{0}' could not be found.", parseResult.Property));
				}
			}

			return result;
		}

		/// <summary>
		/// Dispatches on the runtime type of the property value. A null value, an unsupported type,
		/// or an operator not handled for that type yields false, for = and != alike.
		/// </summary>
		static bool MatchesFilter(object propertyValue, object parameterValue, FilterParseResult parseResult)
		{
			if (propertyValue is string)
			{
				switch (parseResult.Operator)
				{
					case Operator.Equal:
						// Strings support only = and !=, compared ordinally ignoring case;
						// ordering operators yield false.
						if (StringComparer.OrdinalIgnoreCase.Compare(propertyValue, parameterValue) == 0)
						{
							return true;
						}
						break;

					case Operator.Unequal:
						if (StringComparer.OrdinalIgnoreCase.Compare(propertyValue, parameterValue) != 0)
						{
							return true;
						}
						break;
				}
			}
			else if (propertyValue is DateTime)
			{
				// Only the date part is compared, so any time of day on the filtered date matches
				// =.
				var valueDateTime = Convert.ToDateTime(propertyValue).Date;
				var filterDateTime = Convert.ToDateTime(parameterValue).Date;

				switch (parseResult.Operator)
				{
					case Operator.Greater:
						if (valueDateTime > filterDateTime)
						{
							return true;
						}
						break;

					case Operator.GreaterOrEqual:
						if (valueDateTime >= filterDateTime)
						{
							return true;
						}
						break;

					case Operator.Smaller:
						if (valueDateTime < filterDateTime)
						{
							return true;
						}
						break;

					case Operator.SmallerOrEqual:
						if (valueDateTime <= filterDateTime)
						{
							return true;
						}
						break;

					case Operator.Equal:
						if (valueDateTime == filterDateTime)
						{
							return true;
						}
						break;

					case Operator.Unequal:
						if (valueDateTime != filterDateTime)
						{
							return true;
						}
						break;
				}
			}
			else if (Utils.IsNumeric(propertyValue))
			{
				// All numeric types are compared as double, so an int 3 equals a filter value
				// '3.0'.
				double valueDouble = Convert.ToDouble(propertyValue);
				double filterDouble = Convert.ToDouble(parameterValue);

				switch (parseResult.Operator)
				{
					case Operator.Greater:
						if (valueDouble > filterDouble)
						{
							return true;
						}
						break;

					case Operator.GreaterOrEqual:
						if (valueDouble >= filterDouble)
						{
							return true;
						}
						break;

					case Operator.Smaller:
						if (valueDouble < filterDouble)
						{
							return true;
						}
						break;

					case Operator.SmallerOrEqual:
						if (valueDouble <= filterDouble)
						{
							return true;
						}
						break;

					case Operator.Equal:
						if (valueDouble == filterDouble)
						{
							return true;
						}
						break;

					case Operator.Unequal:
						if (valueDouble != filterDouble)
						{
							return true;
						}
						break;
				}
			}
			else if (propertyValue is Enum)
			{
				// The filter value was converted to the property's enum type, so names compare as
				// enum values.
				var propEnum = (Enum)propertyValue;
				var filterEnum = (Enum)parameterValue;

				switch (parseResult.Operator)
				{
					case Operator.Equal:
						if (propEnum.Equals(filterEnum))
						{
							return true;
						}
						break;

					case Operator.Unequal:
						if (!propEnum.Equals(filterEnum))
						{
							return true;
						}
						break;

					// Enums have no ordering comparison here; these operators throw.
					case Operator.Smaller:
					case Operator.SmallerOrEqual:
					case Operator.Greater:
					case Operator.GreaterOrEqual:
						throw new NotSupportedException();
				}
			}

			return false;
		}

		/// <summary>
		/// Removes the current filter applied to the collection.
		/// </summary>
		public void RemoveFilter()
		{
			// Does nothing unless a filter text is set. Restored items follow the order of
			// UnfilteredList.
			if (m_Filter != null)
			{
				m_Filter = null;

				RaiseListChangedEvents = false;
				ClearItems();
				foreach (var item in UnfilteredList)
				{
					Items.Add(item);
				}
				RaiseListChangedEvents = true;
				ResetBindings();
			}
		}

		public void ApplySort(ListSortDescriptionCollection sorts)
		{
			throw new NotSupportedException();
		}

		public ListSortDescriptionCollection SortDescriptions
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Reports false so callers do not use ApplySort with several descriptions or
		/// SortDescriptions, both of which throw.
		/// </summary>
		public bool SupportsAdvancedSorting
		{
			get
			{
				return false;
			}
		}

        private PropertyDescriptor GetPropertyDescriptor(string propertyName)
        {
            return GetPropertyDescriptor(propertyName, false);
        }

        /// <summary>
        /// With a binding source its Properties are used, which include the extending properties;
        /// otherwise only the properties of T are visible.
        /// </summary>
        private PropertyDescriptor GetPropertyDescriptor(string propertyName, bool ignoreCase)
        {
            if (m_BindingSource != null)
            {
                return GetPropertyDescriptor(m_BindingSource.Properties, propertyName, ignoreCase);
            }

            return GetPropertyDescriptor(TypeDescriptor.GetProperties(typeof(T)), propertyName, ignoreCase);
        }

        private static PropertyDescriptor GetPropertyDescriptor(PropertyDescriptorCollection collection, string propertyName, bool ignoreCase)
        {
            if (!ignoreCase)
            {
                return collection[propertyName];
            }
            else
            {
                return collection.Find(propertyName, true);
            }
        }

		#region member

		private readonly ExtendingBindingSource m_BindingSource;
        /// <summary>
        /// While a filter is active this holds every item; Items is the visible subset.
        /// </summary>
        private readonly List<T> m_UnfilteredList = new List<T>();
		private ListSortDirection m_SortDirectionValue;
		private PropertyDescriptor m_SortPropertyValue;
		private bool m_IsSorted;
		/// <summary>
		/// Kept in reverse text order, as produced by FilterParser.TryParse.
		/// </summary>
		private IList<FilterParseResult> m_FilterParseResults;
		private string m_Filter;

		#endregion
	}
}
