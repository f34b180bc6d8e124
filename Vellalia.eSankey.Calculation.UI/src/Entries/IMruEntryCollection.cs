/*
 * Indexed list of MruEntry items, filled by Add from an IEntry, with Count and Clear.
 */
using Vellalia.eSankey.Calculation.DomainModel.Entries;

namespace Vellalia.eSankey.Calculation.UI.Entries
{
  public interface IMruEntryCollection
  {
    void Add(IEntry entry);
    MruEntry this[int i] { get; }
    void Clear();
    int Count { get; }
  }
}
