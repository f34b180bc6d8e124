/*
 * Resets the calculation for one model and returns a bool outcome.
 */
namespace Vellalia.eSankey.Calculation.UI.Calculation
{
  public interface IResetCalculation
  {
    bool Reset(ModelId modelId);
  }
}
