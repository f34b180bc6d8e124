/*
 * Indexed collection of entries, reachable by position, by EntryId, or by name through Find.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.Entries
{
    public interface IEntryCollection
    {
        IEntry this[int index] { get; }
        int Count { get; }

        IEntry this[EntryId id] { get; }

        IEntry Find(string name);
    }
}
