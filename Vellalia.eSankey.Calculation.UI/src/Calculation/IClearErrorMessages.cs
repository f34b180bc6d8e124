/*
 * Clears the stored error messages of one model, found by its ModelId.
 */
namespace Vellalia.eSankey.Calculation.UI.Calculation
{
  public interface IClearErrorMessages
  {
    void Clear(ModelId modelId);
  }
}
