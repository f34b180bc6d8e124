/*
 * Exercises the core collection, memento, sorting and localization helpers, each fact building its
 * own objects so that nothing is shared between tests. Item and ItemMemento give the collections a
 * small element that binds, compares by name and round-trips through a memento. The bindable tests
 * first give the wrapper an inner collection through IWrapper.Value, then check both the callbacks
 * passed to the constructor and the ListChanged events raised.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Vellalia.Common.Core;
using Vellalia.Common.Core.Memento;
using Xunit;

namespace Vellalia.Common.Core.Tests
{
    /// <summary>
    /// Tests of Vellalia.Common.Core.
    /// </summary>
    public class CommonCoreTests
    {
        /// <summary>
        /// Ordered ordinally by Name; its edit methods and PropertyChanged accessors do nothing, so
        /// subscribing to its changes has no effect.
        /// </summary>
        public class Item : IBindable, IMementoSupporter, IComparable
        {
            public string Name { get; set; }

            public int ListIndex { get; set; }

            /// <summary>
            /// The memento carries only Name, so a restore copies the name and leaves ListIndex
            /// untouched.
            /// </summary>
            public IMemento Memento
            {
                get { return new ItemMemento { Name = Name }; }
                set { Name = ((ItemMemento)value).Name; }
            }

            public int CompareTo(object obj) => string.CompareOrdinal(Name, ((Item)obj).Name);

            public void BeginEdit() { }
            public void EndEdit() { }
            public void CancelEdit() { }
            public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }
        }

        public class ItemMemento : MementoBase
        {
            public string Name;
            public override Type SavedType => typeof(Item);
        }

        [Fact]
        public void BindableListAddsAndRemovesThroughCallbacks()
        {
            var added = new List<Item>();
            var removed = new List<Item>();
            // The first callback gets each added item and the second each removed one; every test
            // assigns the inner ArrayList through IWrapper before adding.
            var list = new BindableList<Item>(added.Add, removed.Add);
            ((IWrapper)list).Value = new ArrayList();

            var a = new Item();
            var b = new Item();
            list.Add(a);
            // Add returns the new item's index, 1 for the second item; removing a then resets its
            // ListIndex to -1 while b stays.
            Assert.Equal(1, list.Add(b));
            list.Remove(a);

            Assert.Equal(new[] { a, b }, added);
            Assert.Equal(new[] { a }, removed);
            Assert.Equal(-1, a.ListIndex);
            Assert.Equal(new[] { b }, list.ToArray());
        }

        [Fact]
        public void BindableListClearEmptiesTheListAndAnnouncesIt()
        {
            var removed = new List<Item>();
            // A null add callback is accepted; Clear runs the remove callback for each item yet
            // raises a single Reset instead of one ItemDeleted per item.
            var list = new BindableList<Item>(null, removed.Add);
            ((IWrapper)list).Value = new ArrayList();
            var events = new List<ListChangedType>();
            ((IBindingList)list).ListChanged += (s, e) => events.Add(e.ListChangedType);
            var a = new Item();
            list.Add(a);

            ((IList)list).Clear();

            Assert.Empty(list);
            Assert.Equal(new[] { a }, removed);
            Assert.Equal(new[] { ListChangedType.ItemAdded, ListChangedType.Reset }, events.ToArray());
        }

        [Fact]
        public void BindableListInsertGivesTheItemItsPositionAndAnnouncesIt()
        {
            var added = new List<Item>();
            var list = new BindableList<Item>(added.Add, null);
            ((IWrapper)list).Value = new ArrayList();
            // events[0] comes from Add(a), so events[1] is the Insert, which must report NewIndex
            // 1 and give b the same ListIndex.
            var events = new List<ListChangedEventArgs>();
            ((IBindingList)list).ListChanged += (s, e) => events.Add(e);
            var a = new Item();
            var b = new Item();
            list.Add(a);

            ((IList<Item>)list).Insert(1, b);

            Assert.Equal(1, b.ListIndex);
            Assert.Equal(new[] { a, b }, list.ToArray());
            Assert.Equal(new[] { a, b }, added);
            Assert.Equal(ListChangedType.ItemAdded, events[1].ListChangedType);
            Assert.Equal(1, events[1].NewIndex);
        }

        [Fact]
        public void BindableSetKeepsItemsDistinct()
        {
            var removed = new List<Item>();
            var set = new BindableSet<Item>(null, removed.Add);
            // The set wraps a HashSet, so adding a twice leaves one entry; the second Remove
            // returns false and the remove callback runs once.
            var inner = new HashSet<Item>();
            ((IWrapper)set).Value = inner;
            var a = new Item();

            set.Add(a);
            set.Add(a);
            Assert.Single(inner);

            Assert.True(((ICollection<Item>)set).Remove(a));
            Assert.False(((ICollection<Item>)set).Remove(a));
            Assert.Empty(inner);
            Assert.Equal(new[] { a }, removed);
        }

        [Fact]
        public void SortableMementoListReplaysRecordedChangesAndRestoresMemento()
        {
            // Only source records: Add b and Add a give [b, a], RemoveAt(0) leaves [a], and
            // replaying onto the empty target must give the same names.
            var source = new SortableMementoList<Item>();
            var target = new SortableMementoList<Item>();
            source.RecordChanges = true;
            source.Add(new Item { Name = "b" });
            source.Add(new Item { Name = "a" });
            source.RemoveAt(0);

            target.ApplyRecordedChanges(source);
            Assert.Equal(source.Select(i => i.Name), target.Select(i => i.Name));

            IMemento memento = target.Memento;
            target.Clear();
            target.Memento = memento;
            Assert.Equal(source.Select(i => i.Name), target.Select(i => i.Name));
        }

        [Fact]
        public void SortableMementoListRestoresTheSameMementoTwice()
        {
            var list = new SortableMementoList<Item> { new Item { Name = "a" }, new Item { Name = "b" } };
            IMemento saved = list.Memento;

            // Restoring one memento twice must give [a, b] again, not each name doubled.
            list.Memento = saved;
            list.Memento = saved;
            Assert.Equal(new[] { "a", "b" }, list.Select(i => i.Name));
        }

        [Fact]
        public void SortedBindingListSortsByComparable()
        {
            var list = new Vellalia.Common.Core.Collections.SortedBindingList<string> { "c", "a", "b" };
            list.Sort(ListSortDirection.Ascending);
            Assert.Equal(new[] { "a", "b", "c" }, list.ToArray());
            list.Sort(ListSortDirection.Descending);
            Assert.Equal(new[] { "c", "b", "a" }, list.ToArray());
        }

        [Fact]
        public void SortedBindingListKeepsChangesMadeWhileFiltered()
        {
            var list = new Vellalia.Common.Core.Collections.SortedBindingList<string> { "a", "bb", "cc" };
            // The filter shows only bb and cc, so Insert(0, "ee") lands before cc in the whole
            // list: [a, bb, cc] becomes [a, cc], then [a, cc, dd], then [a, ee, cc, dd].
            list.Filter = "Length=2";

            list.Remove("bb");
            list.Add("dd");
            list.Insert(0, "ee");
            list.RemoveFilter();

            Assert.Equal(new[] { "a", "ee", "cc", "dd" }, list.ToArray());
        }

        [Fact]
        public void SortedBindingListPlacesANewLargestItemAtTheEnd()
        {
            var list = new Vellalia.Common.Core.Collections.SortedBindingList<string> { "a", "b" };

            // A value above every item gets the count, 2; an item already present gets its own
            // position.
            Assert.Equal(2, list.GetSortedIndex("c"));
            Assert.Equal(1, list.GetSortedIndex(list[1]));
        }

        [Fact]
        public void LocalizationHelpersReadResourcesAndTranslateLists()
        {
            // Reads a resource string by property name; the list helper splits "key=text" pairs on
            // "|" and keeps keys without an entry, such as c, unchanged.
            Assert.Equal("ApplySort failed to sort",
                Runtime.Globalization.LocalizationHelper.GetResourcePropertyValue<string>(typeof(Vellalia.Common.Properties.Resources), "ApplySortFailed"));
            Assert.Equal(new[] { "Alpha", "c" }, LocalizationHelper.GetLocalizedList("a=Alpha|b=Beta", new[] { "a", "c" }));
        }

        [Fact]
        public void StringSortHelperSortsNumbersByValue()
        {
            var names = new List<string> { "item10", "Item2", "item1" };
            // Digit runs compare by value and letters ignore case, so item10 follows Item2, unlike
            // an ordinal sort.
            names.Sort((x, y) => StringSortHelper.CompareNatural(x, y, CultureInfo.InvariantCulture, CompareOptions.IgnoreCase));
            Assert.Equal(new[] { "item1", "Item2", "item10" }, names);
        }
    }
}
