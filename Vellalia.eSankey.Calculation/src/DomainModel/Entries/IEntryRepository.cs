/*
 * Contract for a model's entries: it lists their ids, looks one up by id or name, saves one, and
 * gets the selected entry as an IEntry.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.Entries
{
    public interface IEntryRepository
    {
        EntryId[] GetEntries(ModelId modelId);
        bool TryGetEntry(ModelId modelId, EntryId entryId, out Entry entry);
        bool TryFindByName(ModelId modelId, string name, out Entry result);
        void Save(ModelId modelId, Entry entry);

        bool TryGetSelectedEntry(ModelId modelId, out IEntry entry);
    }
}
