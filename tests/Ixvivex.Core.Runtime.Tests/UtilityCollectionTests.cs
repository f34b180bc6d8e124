/*
 * Checks the utility collections: Set<T> comparison operators, null-aware equality,
 * order-independent hashing and its enum helpers, SortedBindingList filtering and sorted index,
 * and WeakReferenceKeyDictionary with a value-type key. Each test builds its own collections.
 */
using System;
using Ixvivex.Core.Utilities;
using Xunit;

namespace Ixvivex.Core.Runtime.Tests
{
    /// <summary>
    /// Collections of the utilities part.
    /// </summary>
    public class UtilityCollectionTests
    {
        [Fact]
        public void EqualSetsAreSubsetsAndSupersetsButNotStrictOnes()
        {
            var a = new Set<DayOfWeek>(new[] { DayOfWeek.Monday, DayOfWeek.Friday });
            var b = new Set<DayOfWeek>(new[] { DayOfWeek.Monday, DayOfWeek.Friday });

            // Equal contents make each set a subset and a superset of the other, but not a strict
            // subset or superset.
            Assert.False(a < b);
            Assert.True(a <= b);
            Assert.False(a > b);
            Assert.True(a >= b);
        }

        [Fact]
        public void ASetIsUnequalToNullAndToANonSet()
        {
            var a = new Set<DayOfWeek>(new[] { DayOfWeek.Monday });
            // The operators must handle null on either side, and two nulls, without throwing.
            Set<DayOfWeek> none = null;

            Assert.False(a == null);
            Assert.False(null == a);
            Assert.True(a != null);
            Assert.True(none == null);
            Assert.False(a.Equals(null));
            // A string holding a member's name is still not a set, so Equals must return false.
            Assert.False(a.Equals("Monday"));
        }

        [Fact]
        public void ASetWithTheSameContentsFindsAHashedEntry()
        {
            var a = new Set<DayOfWeek>(new[] { DayOfWeek.Monday, DayOfWeek.Friday });
            // The same members in a different order must give the same hash code, so b finds the
            // entry stored under a.
            var b = new Set<DayOfWeek>(new[] { DayOfWeek.Friday, DayOfWeek.Monday });
            var dictionary = new System.Collections.Generic.Dictionary<Set<DayOfWeek>, string> { { a, "x" } };

            Assert.Equal(a.GetHashCode(), b.GetHashCode());
            Assert.True(dictionary.ContainsKey(b));
        }

        [Fact]
        public void AFlagsSetCanBeClonedAndComplemented()
        {
            var set = Set<System.IO.FileShare>.FromFlaggedEnum(System.IO.FileShare.Read);

            // The expected contents show that a set built from Read also holds None, the enum's
            // zero member.
            Assert.True(set.Clone().ContainsExact(System.IO.FileShare.None, System.IO.FileShare.Read));
            // The complement holds the remaining members, ReadWrite included even though Read is
            // in the set, because it works on members and not on bits.
            Assert.True((~set).ContainsExact(System.IO.FileShare.Write, System.IO.FileShare.ReadWrite,
                System.IO.FileShare.Delete, System.IO.FileShare.Inheritable));
        }

        [Fact]
        public void ItemsAddedAndRemovedWhileFilteredStayThatWayAfterTheFilterGoes()
        {
            var list = new Ixvivex.Core.Utilities.Collections.SortedBindingList<string> { "a", "bb", "cc" };
            list.Filter = "Length=2";

            // Trace: the filter shows bb and cc, and removing bb leaves a, cc. Adding dd gives a,
            // cc, dd. Inserting at filtered index 0, where cc is, puts ee before cc. The result is
            // a, ee, cc, dd once the filter goes.
            list.Remove("bb");
            list.Add("dd");
            list.Insert(0, "ee");
            list.RemoveFilter();

            Assert.Equal(new[] { "a", "ee", "cc", "dd" }, list);
        }

        /// <summary>
        /// Low and Default share the value 1, so the enum has three names but only two distinct
        /// values.
        /// </summary>
        private enum Level { Low = 1, Default = 1, High = 2 }

        [Fact]
        public void SetsHandleEnumNamesThatShareAValue()
        {
            // The complement of the empty set must hold each value once, with Default not counted
            // apart from Low.
            Assert.True((~new Set<Level>()).ContainsExact(Level.Low, Level.High));
            Assert.True(Set<Level>.FromRange(Level.Default, Level.High).ContainsExact(Level.Low, Level.High));
        }

        [Fact]
        public void TheSortedIndexOfANewLargestItemIsTheEnd()
        {
            var list = new Ixvivex.Core.Utilities.Collections.SortedBindingList<string> { "a", "b" };

            // "c" sorts after both items, so its index equals the count, 2.
            Assert.Equal(2, list.GetSortedIndex("c"));
            // An item already in the list gets its own position.
            Assert.Equal(1, list.GetSortedIndex(list[1]));
        }

        [Fact]
        public void AValueTypeKeyOutlivesAGarbageCollection()
        {
            var dictionary = new WeakReferenceKeyDictionary<int, string>();
            dictionary.Add(5, "x");

            // Collecting, waiting for finalizers and collecting again frees anything held only
            // weakly, so the key 5 must survive more than a weak hold.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            Assert.True(dictionary.ContainsKey(5));
        }
    }
}
