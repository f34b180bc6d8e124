/*
 * Keeps a filtered, sorted view over the viewer's content bindings. ContentBindings holds
 * everything, and FilteredContent holds the bindings that the active filters admit. Each effective
 * filter change prunes or rebuilds that list, and each effective filter or sorter change re-sorts
 * it and calls Refresh. Filters combine as a conjunction over the types each can handle, while
 * sorters combine in the order added, the first deciding first. Elements are added and removed one
 * item at a time through AddElement and RemoveElement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.Filters;

namespace Ixvivex.UI.Viewers
{
    /// <inheritdoc/>
    [Experimental("Needs review.")]
    public abstract class StructuredViewer : ContentViewer, IStructuredViewer
    {
        /// <summary>
        /// Active filters in the order added; AddFilter rejects duplicates.
        /// </summary>
        private readonly List<IFilter<object>> m_Filters = new List<IFilter<object>>();
        /// <summary>
        /// Bindings admitted by the filters, in sorter order; refilled by the filter methods and
        /// reordered in place by SortFilteredContent.
        /// </summary>
        private readonly List<object> m_FilteredContent = new List<object>();
        /// <summary>
        /// Sorters in the order they were added; the first one decides first, each later one
        /// orders only what the earlier ones leave equal.
        /// </summary>
        private readonly List<IComparer<object>> m_Sorters = new List<IComparer<object>>();

        protected StructuredViewer(ILogProvider logProvider)
            : base(logProvider)
        { }

        /// <summary>
        /// Exposes the live list; changing it directly bypasses the filtering, sorting and Refresh
        /// done by AddFilter and RemoveFilter.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        protected IList<IFilter<object>> Filters
        {
            get
            {
                return m_Filters;
            }
        }

        protected IList<object> FilteredContent
        {
            get
            {
                return m_FilteredContent;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        protected IList<IComparer<object>> Sorters
        {
            get
            {
                return m_Sorters;
            }
        }

        /// <inheritdoc/>
        public override void Clear()
        {
            // Filters and sorters are kept; only the content and its filtered view are emptied.
            ContentBindings.Clear();
            FilteredContent.Clear();

            Refresh();
        }

        /// <inheritdoc/>
        public void AddElements(IEnumerable elements)
        {
            if (elements == null)
            {
                throw new ArgumentNullException("elements");
            }

            foreach (object item in elements)
            {
                AddElement(item);
            }
        }

        /// <inheritdoc/>
        public void RemoveElements(IEnumerable elements)
        {
            if (elements == null)
            {
                throw new ArgumentNullException("elements");
            }

            foreach (object item in elements)
            {
                RemoveElement(item);
            }
        }

        /// <inheritdoc/>
        public bool ContainsElements(IEnumerable elements)
        {
            if (elements == null)
            {
                throw new ArgumentNullException("elements");
            }

            // Starts true, so an empty sequence counts as contained; &= calls ContainsElement for
            // every item instead of stopping at the first miss.
            bool result = true;
            foreach (object item in elements)
            {
                result &= ContainsElement(item);
            }

            return result;
        }

        /// <inheritdoc/>
        public virtual void AddFilter(IFilter<object> filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }

            if (!Filters.Contains(filter))
            {
                // With no filter yet, the view is rebuilt from scratch out of the bindings;
                // otherwise entries the new filter rejects are pruned first, then missing bindings
                // that now qualify are added.
                if (Filters.Count.Equals(0))
                {
                    FilteredContent.Clear();
                    FilterContentBindings(filter);
                }
                else
                {
                    FilterFilteredContent(filter);
                    FilterContentBindings(filter);
                }
                // Added only after filtering, so in FilterContentBindings the Filters.All check
                // covers the earlier filters while the new one is checked directly.
                Filters.Add(filter);
                SortFilteredContent();
                Refresh();
            }
        }

        protected virtual void FilterContentBindings(IFilter<object> filter)
        {
            // The foreach casts each binding to ICustomTypeDescriptor, so every binding must
            // implement it. A binding is added only when this filter handles its type and accepts
            // it, it is not yet present, and every filter in Filters either cannot handle its type
            // or accepts it.
            foreach (ICustomTypeDescriptor o in ContentBindings)
            {
                if (filter.CanFilter(o.GetType()) && filter.MeetsCriteria(o) && !FilteredContent.Contains(o)
                    && Filters.All(f => !f.CanFilter(o.GetType()) || f.MeetsCriteria(o)))
                {
                    FilteredContent.Add(o);
                }
            }
        }

        protected virtual void FilterFilteredContent(IFilter<object> filter)
        {
            // Iterates a copy so removing from FilteredContent does not disturb the enumeration;
            // items whose type the filter cannot handle stay.
            foreach (var o in FilteredContent.ToList())
            {
                if (filter.CanFilter(o.GetType()) && !filter.MeetsCriteria(o))
                {
                    FilteredContent.Remove(o);
                }
            }
        }

        /// <inheritdoc/>
        public virtual void RemoveFilter(IFilter<object> filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }

            if (Filters.Contains(filter))
            {
                Filters.Remove(filter);
                // With filters left, the view is rebuilt: each remaining filter adds the bindings
                // it handles that pass all filters, then prunes its own rejections. Example: with
                // f1 handling only strings and f2 only numbers, strings enter through f1 and
                // numbers through f2, while a binding of neither type is never added.
                if (Filters.Count > 0 )
                {
                    FilteredContent.Clear();

                    foreach (IFilter<object> o in Filters)
                    {
                        FilterContentBindings(o);
                        FilterFilteredContent(o);
                    }
                }
                SortFilteredContent();
                Refresh();
            }
        }

        /// <inheritdoc/>
        public virtual void AddSorter(IComparer<object> sorter)
        {
            if (sorter == null)
            {
                throw new ArgumentNullException("sorter");
            }

            // A sorter already present, by Equals, is ignored and causes no refresh.
            if (!Sorters.Contains(sorter))
            {
                Sorters.Add(sorter);
                SortFilteredContent();
                Refresh();
            }
        }

        /// <inheritdoc/>
        public virtual void RemoveSorter(IComparer<object> sorter)
        {
            if (sorter == null)
            {
                throw new ArgumentNullException("sorter");
            }

            // Remove returns false for an unknown sorter, which then leaves the order and the
            // display untouched.
            if (Sorters.Remove(sorter))
            {
                SortFilteredContent();
                Refresh();
            }
        }

        protected virtual void SortFilteredContent()
        {
            // Stable sorts from the last sorter to the first, so the first sorter added is the
            // primary order. Without sorters the order is left as it is.
            IEnumerable<object> sorted = FilteredContent;
            for (int i = Sorters.Count - 1; i >= 0; i--)
            {
                IComparer<object> sorter = Sorters[i];
                // Example: sorters [byName, byDate] order first by date, then by name; OrderBy is
                // stable, so items with equal names stay in date order.
                sorted = sorted.OrderBy(o => o, sorter);
            }

            // OrderBy is deferred and reads FilteredContent, so the result must be materialized
            // before the list is cleared, or it would come out empty.
            List<object> result = sorted.ToList();
            FilteredContent.Clear();
            foreach (object o in result)
            {
                FilteredContent.Add(o);
            }
        }
    }
}
