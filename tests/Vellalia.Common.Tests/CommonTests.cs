/*
 * Tests the non-core collection, memento, number-formatting, registry, XML and text helpers with
 * xUnit facts. Most facts build their own objects; the number and registry tests change static
 * settings and put them back in finally blocks so later tests see the previous values. The nested
 * Item and ItemMemento give the bindable and memento collections a small element, and Holder
 * embeds the serializable dictionary between other members for the XML round trip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Iesi.Collections;
using Microsoft.Win32;
using Vellalia.Common;
using Vellalia.Common.Memento;
using Xunit;

namespace Vellalia.Common.Tests
{
    /// <summary>
    /// Tests of Vellalia.Common.
    /// </summary>
    public class CommonTests
    {
        /// <summary>
        /// Minimal element: compares ordinally by Name, and its edit methods and PropertyChanged
        /// accessors do nothing.
        /// </summary>
        public class Item : IBindable, IMementoSupporter, IComparable
        {
            public string Name { get; set; }

            public int ListIndex { get; set; }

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
            // Adds reach the first callback and removals the second; the inner ArrayList is given
            // through IWrapper before any Add.
            var list = new BindableList<Item>(added.Add, removed.Add);
            ((IWrapper)list).Value = new ArrayList();
            var events = new List<ListChangedType>();
            ((IBindingList)list).ListChanged += (s, e) => events.Add(e.ListChangedType);

            var a = new Item();
            var b = new Item();
            list.Add(a);
            Assert.Equal(1, list.Add(b));
            list.Remove(a);

            Assert.Equal(new[] { a, b }, added);
            Assert.Equal(new[] { a }, removed);
            Assert.Equal(-1, a.ListIndex);
            Assert.Equal(new[] { b }, list.ToArray());
            // Each Add raises ItemAdded and the Remove raises ItemDeleted, in call order; the
            // removed item's ListIndex drops to -1.
            Assert.Equal(new[] { ListChangedType.ItemAdded, ListChangedType.ItemAdded, ListChangedType.ItemDeleted }, events.ToArray());
        }

        [Fact]
        public void BindableListClearEmptiesTheListAndAnnouncesIt()
        {
            var removed = new List<Item>();
            // Clear calls the remove callback for each item but announces only one Reset.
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
            // events[1] belongs to the Insert, which must report NewIndex 1 and give b that
            // ListIndex.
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
        public void BindableSetKeepsItemsDistinctInIesiSet()
        {
            var removed = new List<Item>();
            var set = new BindableSet<Item>(null, removed.Add);
            // The inner set is the non-generic Iesi HashedSet, so counting goes through
            // ICollection<Item> and membership through IList.Contains; a second Add of a changes
            // nothing and a second Remove returns false.
            var inner = new HashedSet();
            ((IWrapper)set).Value = inner;
            var a = new Item();

            set.Add(a);
            set.Add(a);
            Assert.Single((ICollection<Item>)set);
            Assert.True(((IList)set).Contains(a));

            Assert.True(((ICollection<Item>)set).Remove(a));
            Assert.False(((ICollection<Item>)set).Remove(a));
            Assert.True(inner.IsEmpty);
            Assert.Equal(new[] { a }, removed);
        }

        [Fact]
        public void BindableSetChangesMadeByIndexReachTheSetAndAreAnnounced()
        {
            var set = new BindableSet<Item>(null, null);
            var inner = new HashedSet();
            ((IWrapper)set).Value = inner;
            int changes = 0;
            ((IBindingList)set).ListChanged += (sender, e) => changes++;
            IList<Item> list = set;
            var a = new Item();
            var b = new Item();

            // Index-based calls on an unordered set: Insert(0, a) puts a at index 0, Add(b)
            // follows, and RemoveAt removes a from the inner set, so b moves to index 0; each of
            // the three changes raises one ListChanged.
            list.Insert(0, a);
            Assert.Equal(0, list.IndexOf(a));
            set.Add(b);
            list.RemoveAt(list.IndexOf(a));

            Assert.Equal(new object[] { b }, inner.Cast<object>());
            Assert.Equal(0, list.IndexOf(b));
            Assert.Equal(3, changes);
        }

        [Fact]
        public void SortableMementoListReplaysRecordedChangesAndRestoresMemento()
        {
            // Recorded trace: Add b, Add a gives [b, a], RemoveAt(0) leaves [a]; the replay must
            // match, and the memento alone must rebuild it after Clear.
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

            list.Memento = saved;
            list.Memento = saved;
            Assert.Equal(new[] { "a", "b" }, list.Select(i => i.Name));
        }

        [Fact]
        public void SortableMementoListReplaysAMementoRestoreWithoutDuplicatingItems()
        {
            var source = new SortableMementoList<Item> { new Item { Name = "a" } };
            var target = new SortableMementoList<Item> { new Item { Name = "a" } };
            source.RecordChanges = true;
            // Assigning a list its own memento is recorded as a change; replaying it onto a target
            // that already holds "a" must leave one "a", so the replayed restore replaces the
            // contents instead of appending.
            source.Memento = source.Memento;
            source.Sort(ListSortDirection.Ascending);

            target.ApplyRecordedChanges(source);
            Assert.Equal(new[] { "a" }, target.Select(i => i.Name));
        }

        [Fact]
        public void NumberHelperRoundsByOptionsAndFormatsEpnNumbers()
        {
            // The options are static, so the test saves them and puts them back in finally even
            // when an assertion fails.
            INumberFormatOptions saved = NumberHelper.NumberFormatOptions;
            try
            {
                NumberHelper.NumberFormatOptions = new NumberFormatOptions { NumberFormat = TNumberFormat.nfStandard, Digits = 2 };
                Assert.Equal(12345.6789, NumberHelper.RoundValue(12345.6789));
                // With Digits 2 the plain call leaves 12345.6789 unchanged, while passing true
                // rounds it to two significant digits: 1.2 times 10^4, that is 12000, which the
                // rounded string form also shows.
                Assert.Equal(12000, NumberHelper.RoundValue(12345.6789, true));
                Assert.Equal("12000", NumberHelper.RoundedEpnFloatToString(12345.6789));

                NumberHelper.NumberFormatOptions = new NumberFormatOptions { NumberFormat = TNumberFormat.nfFixedDigits, Digits = 2, RoundToSignificantDigits = true };
                // Fixed-digit format with RoundToSignificantDigits set still leaves the value
                // unchanged when the flag argument is omitted.
                Assert.Equal(12345.6789, NumberHelper.RoundValue(12345.6789));

                Assert.Equal("1E-05", NumberHelper.EpnFloatToString(0.00001));
                // -2 is expected as a parenthesised subtraction from zero with the mantissa
                // written in scientific form.
                Assert.Equal("(0-2.000000000000000E+000)", NumberHelper.NumberToStringCalculation(-2));
            }
            finally
            {
                NumberHelper.NumberFormatOptions = saved;
            }
        }

        [Fact]
        public void NumberFormatOptionsRoundTripThroughRegistry()
        {
            // A GUID suffix gives each run a fresh registry key, so values left by earlier runs
            // cannot leak in.
            RegistryHelper.AppName = "VellaliaCommonTests" + Guid.NewGuid().ToString("N");
            try
            {
                var options = new NumberFormatOptions();
                // Before anything is saved, Digits defaults to
                // NumberHelper.EpnFloatToStringDigits.
                Assert.Equal(NumberHelper.EpnFloatToStringDigits, options.Digits);
                options.NumberFormat = TNumberFormat.nfScientific;
                options.Digits = 4;
                options.ThousandSeparator = true;
                options.SaveValues();

                // A new instance shows the saved values, so the constructor reads them back;
                // RoundToSignificantDigits was never set and stays false.
                var reloaded = new NumberFormatOptions();
                Assert.Equal(TNumberFormat.nfScientific, reloaded.NumberFormat);
                Assert.Equal(4, reloaded.Digits);
                Assert.True(reloaded.ThousandSeparator);
                Assert.False(reloaded.RoundToSignificantDigits);
            }
            finally
            {
                // Deletes the run's key tree; the false argument to DeleteSubKeyTree makes a
                // missing key no error.
                Registry.LocalMachine.DeleteSubKeyTree(RegistryHelper.GetApplicationRegistryKey(false), false);
            }
        }

        /// <summary>
        /// Places the dictionary before another member, so reading it must stop at its own end
        /// element.
        /// </summary>
        public class Holder
        {
            public SerializableStringDictionary Values;
            public string After;
        }

        [Fact]
        public void SerializableStringDictionaryLeavesTheFollowingMembersToTheOuterReader()
        {
            var serializer = new XmlSerializer(typeof(Holder));
            var text = new StringWriter();
            serializer.Serialize(text, new Holder { Values = new SerializableStringDictionary { { "a", "1" } }, After = "next" });

            // After stays "next" only if the dictionary's reader consumes its element and leaves
            // the outer reader at the following member.
            var read = (Holder)serializer.Deserialize(new StringReader(text.ToString()));
            Assert.Equal("1", read.Values["a"]);
            Assert.Equal("next", read.After);
        }

        [Fact]
        public void LocalizationHelperTranslatesListEntries()
        {
            Assert.Equal(new[] { "Alpha", "c" }, LocalizationHelper.GetLocalizedList("a=Alpha|b=Beta", new[] { "a", "c" }));
        }

        [Fact]
        public void StringSortHelperSortsNumbersByValue()
        {
            var names = new List<string> { "item10", "Item2", "item1" };
            // Digit runs compare by value and case is ignored, so item10 sorts after Item2.
            names.Sort((x, y) => StringSortHelper.CompareNatural(x, y, CultureInfo.InvariantCulture, CompareOptions.IgnoreCase));
            Assert.Equal(new[] { "item1", "Item2", "item10" }, names);
        }
    }
}
