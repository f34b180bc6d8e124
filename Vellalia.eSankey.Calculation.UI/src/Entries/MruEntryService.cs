/*
 * Keeps a separate most-recently-used entry list for each model, newest first and capped at seven
 * items. Add drops any older entry with the same id, puts the new one at index 0 and trims the
 * tail; Get reads by zero-based index, GetCount reports the size and Clear empties one model's
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalia.eSankey.Calculation.DomainModel;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using JetBrains.Annotations;

namespace Vellalia.eSankey.Calculation.UI.Entries
{
    [Core.IoC]
    public class MruEntryService : IMruEntryService
    {
        /// <summary>
        /// One list per model, created on its first Add and never removed; Clear only empties it.
        /// </summary>
        private readonly Dictionary<ModelId, List<MruEntry>> m_MruPerModel = new Dictionary<ModelId, List<MruEntry>>();
        private const int Capacity = 7;

        public int GetCount([NotNull] ModelId modelId)
        {
            if (modelId == null)
            {
                throw new ArgumentNullException(nameof(modelId));
            }

            // A model that never had an entry added counts as 0 instead of throwing.
            return m_MruPerModel.TryGetValue(modelId, out var entries) ? entries.Count : 0;
        }

        public void Clear([NotNull] ModelId modelId)
        {
            if (modelId == null)
            {
                throw new ArgumentNullException(nameof(modelId));
            }

            if (!m_MruPerModel.TryGetValue(modelId, out var entries))
            {
                return;
            }

            entries.Clear();
        }

        // ReSharper disable once CyclomaticComplexity - is ok with one method
        public void Add([NotNull] ModelId modelId, [NotNull] IEntry entry)
        {
            if (modelId == null)
            {
                throw new ArgumentNullException(nameof(modelId));
            }

            if (entry == null)
            {
                throw new ArgumentNullException(nameof(entry));
            }

            if (!m_MruPerModel.TryGetValue(modelId, out var entries))
            {
                entries = new List<MruEntry>();
                m_MruPerModel.Add(modelId, entries);
            }

            // ToList snapshots the matches so Remove does not alter the list being enumerated; ids
            // are compared as AggregateId so that type's == decides duplicates, and a re-added
            // entry moves to the front instead of appearing twice.
            foreach (var duplicate in entries.ToList().Where(existing => (AggregateId)existing.Id == (AggregateId)entry.Id))
            {
                entries.Remove(duplicate);
            }

            entries.Insert(0, new MruEntry(entry));
            TrimList(entries);
        }

        public MruEntry Get(ModelId modelId, int index)
        {
            if (modelId == null)
            {
                throw new ArgumentNullException(nameof(modelId));
            }

            if (!m_MruPerModel.TryGetValue(modelId, out var entries))
            {
                // A model with no list yet throws here, while an index past the end throws from
                // the List indexer.
                throw new ArgumentOutOfRangeException(nameof(modelId));
            }

            return entries[index];
        }

        private void TrimList(List<MruEntry> entries)
        {
            // Removes the item just past capacity until seven remain: after Add inserts into a
            // full list, 8 > 7 runs one RemoveAt(7), dropping the oldest.
            for (int i = entries.Count; i > Capacity; i--)
            {
                entries.RemoveAt(Capacity);
            }
        }
    }
}
