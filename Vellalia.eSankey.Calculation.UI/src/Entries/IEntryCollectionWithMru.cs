/*
 * An entry collection that also exposes its IMruEntryCollection.
 */
using Vellalia.eSankey.Calculation.DomainModel.Entries;

namespace Vellalia.eSankey.Calculation.UI.Entries
{
  public interface IEntryCollectionWithMru : IEntryCollection
  {
    IMruEntryCollection MruEntries { get; }
  }
}
