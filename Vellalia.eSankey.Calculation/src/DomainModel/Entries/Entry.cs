/*
 * Represents a flow entry that keeps its own id, type, boundary and read-only flag as serialized
 * data members. Its name, unit and colour are not stored here; they are read live from an attached
 * sankey entry. The Convert, ChangeBoundary and UpdateReadOnlyState methods change the locally
 * kept state, and MergeWithSankeyEntry swaps the sankey entry that the pass-through properties
 * read from.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Vellalia.eSankey.Calculation.DomainModel.Units;

namespace Vellalia.eSankey.Calculation.DomainModel.Entries
{
	[DataContract(Namespace = "")]
	[System.Reflection.Obfuscation(Exclude = true, Feature = "renaming", ApplyToMembers = true)]
	public class Entry : IMutableEntry, IEntry, ISankeyEntryAware
	{
        /// <summary>
        /// Source of Name, UnitName, UnitId and Color. It is not a data member, so it is set only
        /// through the constructor or MergeWithSankeyEntry, and those properties need it to be
        /// non-null when read.
        /// </summary>
        private ISankeyEntry m_SankeyEntry;

        public Entry(EntryId id, ISankeyEntry sankeyEntry)
		{
			if (id == null)
			{
				throw new ArgumentNullException("id");
			}

			Id = id;

            m_SankeyEntry = sankeyEntry;

            // Every new entry starts as Good until one of the Convert methods changes it.
            EntryType = EntryType.Good;
		}

        public void MergeWithSankeyEntry(ISankeyEntry sankeyEntry)
        {
            m_SankeyEntry = sankeyEntry;
        }

		[DataMember(Name = "Id")]
		public EntryId Id { get; private set; }

		[DataMember(Name = "Type")]
		public EntryType EntryType { get; private set; }

		[DataMember(Name = "Boundary")]
		public EntryBoundaries Boundary { get; private set; }

		[DataMember(Name = "ReadOnly")]
		public bool ReadOnly { get; private set; }

        private string m_Identifier;

        public void ConvertToGood()
        {
            EntryType = EntryType.Good;
        }

        public void ConvertToBad()
        {
            EntryType = EntryType.Bad;
        }

        public void ConvertToNeutral()
        {
            EntryType = EntryType.Neutral;
        }

        public void ChangeBoundary(EntryBoundaries boundaries)
        {
            Boundary = boundaries;
        }

        public void UpdateReadOnlyState(bool readOnly)
        {
            ReadOnly = readOnly;
        }

        public string Name
        {
            get { return m_SankeyEntry.Name; }
        }

        public string UnitName
        {
            get { return m_SankeyEntry.UnitName; }
        }

        public UnitId UnitId
        {
            get { return m_SankeyEntry.UnitId; }
        }

        public string Identifier
        {
            // Built from Name on first read and then kept, so a later MergeWithSankeyEntry that
            // changes the name leaves this value as it was.
            get { return m_Identifier ?? (m_Identifier = Helpers.CreateValidIdentifier(Name)); }
        }

        public Color Color
        {
            get { return m_SankeyEntry.Color; }
        }

        ISankeyEntry ISankeyEntryAware.SankeyEntry
        {
            get { return m_SankeyEntry; }
        }

    }
}
