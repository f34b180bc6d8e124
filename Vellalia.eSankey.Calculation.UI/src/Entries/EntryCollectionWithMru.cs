/*
 * Entry collection for one model that also offers a most-recently-used list; the list is stored in
 * the injected MRU service under the model's id and is reached through an adapter built on first
 * access and then reused.
 */
using Vellalia.eSankey.Calculation.DomainModel.Entries;

namespace Vellalia.eSankey.Calculation.UI.Entries
{
    public class EntryCollectionWithMru : EntryCollection, IEntryCollectionWithMru
    {
        private readonly IMruEntryService m_MruEntryService;
        private IMruEntryCollection m_MruEntries;

        public EntryCollectionWithMru(ModelId id, IEntryRepository entryRepository, IMruEntryService mruEntryService)
            : base(id, entryRepository)
        {
            m_MruEntryService = mruEntryService;
        }

        public IMruEntryCollection MruEntries => m_MruEntries ?? (m_MruEntries = new MruServiceBasedCollection(m_MruEntryService, ModelId));
    }
}
