/*
 * Wraps one IEntry for display in a most-recently-used list, exposing its id and type and
 * rendering it as the entry name, with the unit in parentheses when one is set.
 */
using System;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using JetBrains.Annotations;

namespace Vellalia.eSankey.Calculation.UI.Entries
{
    public class MruEntry
    {
        [NotNull]
        public IEntry Entry { get; }

        [NotNull]
        public EntryId Id => Entry.Id;

        public EntryType EntryType => Entry.EntryType;

        public MruEntry([NotNull] IEntry entry)
        {
            if (entry == null)
            {
                throw new ArgumentException(nameof(entry));
            }            

            Entry = entry;
        }

        public override string ToString()
        {
            // Example: name Steam with unit kg gives "Steam (kg)", while an empty unit name gives
            // just "Steam".
            return Entry.UnitName.Length >= 1 ? GetEntryNameWithUnit() : Entry.Name;
        }

        private string GetEntryNameWithUnit()
        {
            return Entry.Name + " (" + Entry.UnitName + ")";
        }
    }
}
