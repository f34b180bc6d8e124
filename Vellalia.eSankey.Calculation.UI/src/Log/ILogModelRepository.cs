/*
 * Loads the LogModel that belongs to one model, found by its ModelId.
 */
namespace Vellalia.eSankey.Calculation.UI.Log
{
  public interface ILogModelRepository
  {
    LogModel Get(ModelId modelId);
  }
}
