/*
 * Pairs an entry id with a property id as a small value key.
 */
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Properties;

namespace Vellalia.eSankey.Calculation.DomainModel.EntryProperties
{
	public struct EntryProperty
	{
		public EntryId EntryId;
		public PropertyId PropertyId;

        /// <summary>
        /// Copies only the two ids, so both arguments must be non-null.
        /// </summary>
        public static EntryProperty New(IEntry entry, Vellalia.eSankey.Calculation.DomainModel.Properties.Property property)
		{
			EntryProperty p;
			p.EntryId = entry.Id;
			p.PropertyId = property.Id;

			return p;
		}
	}
}
