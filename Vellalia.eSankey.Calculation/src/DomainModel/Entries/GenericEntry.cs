/*
 * Describes a built-in, read-only entry used as a generic placeholder. The short constructor makes
 * one that stands for any entry type and any unit, and the long one fixes unit, type and colour.
 * All values are set only in the constructors and cannot change afterwards.
 */
using System;
using System.Drawing;
using System.Security.Cryptography;
using Vellalia.eSankey.Calculation.DomainModel.Units;

namespace Vellalia.eSankey.Calculation.DomainModel.Entries
{
    public class GenericEntry : IGenericEntry, IEntry
    {
        public EntryId Id { get; private set; }

        public string Name { get; private set; }

        public string UnitName { get; private set; }

        public UnitId UnitId
        {
            // Reading this always throws, so code handling generic entries has to go by UnitName
            // instead.
            get { throw new NotSupportedException(); }
        }

        public string Identifier { get; private set; }

        public Color Color { get; private set; }

        public EntryType EntryType { get; private set; }

        public EntryBoundaries Boundary
        {
            get { return EntryBoundaries.None; }
        }

        public bool ReadOnly
        {
            get { return true; }
        }

        public string Group { get; private set; }

        public bool AllEntryTypes { get; private set; }
        /// <summary>
        /// True for an empty unit name, as in the short constructor, and also in the long one when
        /// an empty unit is passed, as the Products entries do.
        /// </summary>
        public bool AllUnits { get { return UnitName.Length < 1; } }

        internal GenericEntry(Guid guid, string name, string group)
        {
            Id = new EntryId(guid);
            Name = name.Trim();
            UnitName = string.Empty;
            Group = group;
            EntryType = EntryType.Neutral;
            AllEntryTypes = true;
            Color = Color.Gray;
            Identifier = Helpers.CreateValidIdentifier(Name);
        }

        internal GenericEntry(Guid guid, string name, string group, string unit, EntryType entryType, Color color)
        {
            Id = new EntryId(guid);
            Name = name.Trim();
            UnitName = unit;
            Group = group.Trim();
            EntryType = entryType;
            AllEntryTypes = false;
            Color = color;
            Identifier = Helpers.CreateValidIdentifier(Name);
        }
    }
}
