/*
 * Shows the log for one model, found by its ModelId.
 */
namespace Vellalia.eSankey.Calculation.UI.Log
{
  public interface IShowLog
  {
    void ShowLogFor(ModelId modelId);
  }
}
