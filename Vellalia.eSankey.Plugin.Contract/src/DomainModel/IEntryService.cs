/*
 * Entry queries scoped to one document: GetEntries yields ids only, GetConcreteEntries yields the
 * entry objects, and the Try methods fetch one entry by id or the selected one.
 */
using System.Collections.Generic;
using Vellalia.eSankey.Plugin.Contract.DomainModel.Document;

namespace Vellalia.eSankey.Plugin.Contract.DomainModel
{
    public interface IEntryService
    {
        IEnumerable<EntryId> GetEntries(DocumentId documentId);
        IEnumerable<IEntry> GetConcreteEntries(DocumentId documentId);

        bool TryGetEntry(DocumentId documentId, EntryId entryId, out IEntry entry);
        bool TryGetSelectedEntry(DocumentId documentId, out IEntry entry);
    }
}
