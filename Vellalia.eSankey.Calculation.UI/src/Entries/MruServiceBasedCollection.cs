/*
 * Binds one model id to the shared MRU service so callers can treat that model's list as a plain
 * collection; every member forwards to the service and this class holds no entries itself.
 */
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using JetBrains.Annotations;

namespace Vellalia.eSankey.Calculation.UI.Entries
{
    public class MruServiceBasedCollection : IMruEntryCollection
    {
        private readonly IMruEntryService m_MruEntryService;
        private readonly ModelId m_ModelId;

        public MruServiceBasedCollection([NotNull] IMruEntryService mruEntryService, [NotNull] ModelId modelId)
        {
            m_MruEntryService = mruEntryService;
            m_ModelId = modelId;
        }

        public void Add([NotNull] IEntry entry)
        {
            m_MruEntryService.Add(m_ModelId, entry);
        }

        /// <summary>
        /// The index goes straight to the service, which uses it as a zero-based list position.
        /// </summary>
        public MruEntry this[[ValueRange(1, 7)] int i] => m_MruEntryService.Get(m_ModelId, i);

        public void Clear()
        {
            m_MruEntryService.Clear(m_ModelId);
        }

        [ValueRange(0, 7)]
        public int Count => m_MruEntryService.GetCount(m_ModelId);
    }
}
