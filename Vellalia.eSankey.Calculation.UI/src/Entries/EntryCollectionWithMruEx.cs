/*
 * Wraps an existing MRU-capable entry collection: the wrapped collection goes to the
 * EntryCollectionEx base, and MruEntries is forwarded to it, so both objects expose one and the
 * same MRU list.
 */
using Vellalia.eSankey.Calculation.DomainModel.Entries;

namespace Vellalia.eSankey.Calculation.UI.Entries
{
    public class EntryCollectionWithMruEx : EntryCollectionEx, IEntryCollectionWithMru
    {
        private readonly IEntryCollectionWithMru m_EntryCollectionWithMru;

        public EntryCollectionWithMruEx(IEntryCollectionWithMru entryCollectionWithMru)
            : base(entryCollectionWithMru)
        {
            m_EntryCollectionWithMru = entryCollectionWithMru;
        }

        public IMruEntryCollection MruEntries => m_EntryCollectionWithMru.MruEntries;
    }
}
