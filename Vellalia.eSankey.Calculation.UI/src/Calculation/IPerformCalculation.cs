/*
 * Runs the calculation for one model and returns a bool outcome.
 */
namespace Vellalia.eSankey.Calculation.UI.Calculation
{
  public interface IPerformCalculation
  {
    bool Calculate(ModelId modelId);
  }
}
