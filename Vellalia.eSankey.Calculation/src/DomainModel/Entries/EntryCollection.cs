/*
 * Gives indexed, id and name access to the entries of one model. It fetches the list of entry ids
 * from the repository once and resolves each entry through the repository on every access.
 */
using System;

namespace Vellalia.eSankey.Calculation.DomainModel.Entries
{
	public class EntryCollection: IEntryCollection
	{
		private readonly IEntryRepository m_Repository;

		public EntryCollection(ModelId id, IEntryRepository entryRepository)
		{
			if (entryRepository == null)
			{
				throw new ArgumentException("entryRepository");
			}

			if (id == null)
			{
				throw new ArgumentException("id");
			}

			ModelId = id;
			m_Repository = entryRepository;
		}

		protected ModelId ModelId { get; }

		public IEntry this[int index]
		{
			get
			{
				// Reading Count here also fills the id cache before it is indexed, and an
				// out-of-range index gives null instead of throwing.
				if (index < 0 || index >= Count)
				{
					return null;
				}

				EntryId entryId = m_EntryIdCache[index];
				Entry e;
	            m_Repository.TryGetEntry(ModelId, entryId, out e);
				return e;
			}
		}

		public int Count
		{
			get
			{
                EnsureInitialized();

				return m_EntryIdCache.Length;
			}
		}

        public IEntry this[EntryId id]
        {
            get
            {
                Entry e;
                m_Repository.TryGetEntry(ModelId, id, out e);
                return e;
            }
        }

        public IEntry Find(string name)
        {
            Entry e;
            return m_Repository.TryFindByName(ModelId, name, out e) ? e : null;
        }

        /// <summary>
        /// Filled on the first Count read and never refreshed, so entries added to the repository
        /// later are not counted or reachable by position.
        /// </summary>
        EntryId[] m_EntryIdCache;

        private void EnsureInitialized()
        {
            if (m_EntryIdCache == null)
            {
                m_EntryIdCache = m_Repository.GetEntries(ModelId);
            }
        }
    }
}
