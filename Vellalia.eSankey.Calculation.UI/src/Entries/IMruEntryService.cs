/*
 * Per-model store of MruEntry items, where each call names the ModelId whose list it counts,
 * clears, extends or reads.
 */
using Vellalia.eSankey.Calculation.DomainModel.Entries;

namespace Vellalia.eSankey.Calculation.UI.Entries
{
  public interface IMruEntryService
  {
    int GetCount(ModelId modelId);
    void Clear(ModelId modelId);
    void Add(ModelId modelId, IEntry entry);
    MruEntry Get(ModelId modelId, int index);
  }
}
