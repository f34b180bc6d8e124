/*
 * Checks a StructuredViewer's filtering and sorting with integers. The content provider wraps each
 * element in a Binding, and the viewer's FilteredContent yields the bindings that pass the
 * filters, in sorter order. Shown turns them back into ints. The widget and refresh overrides are
 * empty, so only the content pipeline runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Ixvivex.Core.Runtime;
using IContentProvider = Ixvivex.UI.Viewers.IContentProvider;
using Ixvivex.Core.Runtime.Filters;
using Ixvivex.Core.Runtime.Logging;
using Ixvivex.UI.Viewers;
using Xunit;

namespace Ixvivex.UI.Tests
{
    public class StructuredViewerTests
    {
        private sealed class Binding : CustomTypeDescriptor
        {
            public Binding(int value) { Value = value; }
            public int Value { get; }
        }

        /// <summary>
        /// Caches one Binding per element, so asking again for the same element returns the same
        /// object. Elements must be ints; any other type fails the (int) cast.
        /// </summary>
        private sealed class Provider : IContentProvider
        {
            private readonly Dictionary<object, Binding> m_Bindings = new Dictionary<object, Binding>();

            public string Id { get { return "test"; } }
            public Type ContentBindingType { get { return typeof(Binding); } }

            public IEnumerable<T> GetContentBindings<T>(object element) where T : ICustomTypeDescriptor
            {
                return GetContentBindings(element).Cast<T>();
            }

            public IEnumerable<ICustomTypeDescriptor> GetContentBindings(object element)
            {
                Binding binding;
                // Boxed ints compare by value as dictionary keys, so a second 5 finds the binding
                // made for the first 5.
                if (!m_Bindings.TryGetValue(element, out binding))
                {
                    m_Bindings.Add(element, binding = new Binding((int)element));
                }
                yield return binding;
            }
        }

        private sealed class Viewer : StructuredViewer
        {
            public Viewer() : base(new NullLogProvider())
            {
                SupportsMultipleValues = true;
            }

            /// <summary>
            /// Reads the filtered, sorted content back as plain ints, so the assertions compare
            /// arrays.
            /// </summary>
            public int[] Shown { get { return FilteredContent.Cast<Binding>().Select(b => b.Value).ToArray(); } }

            protected override void AddWidgetForContentBinding<TContentBinding>(TContentBinding contentBinding) { }
            protected override void RemoveWidgetForContentBinding<TContentBinding>(TContentBinding contentBinding) { }
            protected override void RefreshViewer() { }
            protected override void UpdateViewer() { }
            protected override string GetId() { return "viewer"; }
        }

        private sealed class GreaterThan : IFilter<object>
        {
            private readonly int m_Limit;
            public GreaterThan(int limit) { m_Limit = limit; }
            /// <summary>
            /// Applies only to Binding objects; MeetsCriteria casts without checking the type.
            /// </summary>
            public bool CanFilter(Type type) { return type == typeof(Binding); }
            public bool MeetsCriteria(object obj) { return ((Binding)obj).Value > m_Limit; }
        }

        private sealed class ByValue : IComparer<object>
        {
            private readonly int m_Sign;
            public ByValue(int sign) { m_Sign = sign; }
            /// <summary>
            /// A sign of -1 flips every comparison and gives descending order, so 8 comes before 6.
            /// </summary>
            public int Compare(object x, object y) { return m_Sign * ((Binding)x).Value.CompareTo(((Binding)y).Value); }
        }

        private sealed class Even : IComparer<object>
        {
            /// <summary>
            /// Orders by parity: even values (remainder 0) come before odd ones (remainder 1), and
            /// values of equal parity compare equal. A negative odd value has remainder -1 and
            /// would sort before the even ones.
            /// </summary>
            public int Compare(object x, object y) { return (((Binding)x).Value % 2).CompareTo(((Binding)y).Value % 2); }
        }

        [Fact]
        public void FiltersAndSortsTheContent()
        {
            var viewer = new Viewer();
            ((IConfigurable<IContentProvider>)viewer).Configure(new Provider());
            viewer.AddElements(new object[] { 5, 3, 8, 1, 6 });

            var descending = new ByValue(-1);
            viewer.AddSorter(descending);
            viewer.AddFilter(new GreaterThan(2));
            // From 5, 3, 8, 1, 6 the filter drops 1 because it is not above 2, and the descending
            // sorter orders the rest as 8, 6, 5, 3.
            Assert.Equal(new[] { 8, 6, 5, 3 }, viewer.Shown);

            // The first sorter decides first; the later one orders only what it leaves equal.
            viewer.RemoveSorter(descending);
            viewer.AddSorter(new Even());
            viewer.AddSorter(new ByValue(1));
            // The filter still holds. Even puts 8 and 6 ahead of 5 and 3, and ByValue(1) orders
            // each group ascending: 6, 8 and then 3, 5.
            Assert.Equal(new[] { 6, 8, 3, 5 }, viewer.Shown);
        }
    }
}
