/*
 * Shows the time frame for one model and returns a bool outcome.
 */
namespace Vellalia.eSankey.Calculation.UI.TimeFrame
{
  public interface IShowTimeFrame
  {
    bool ShowTimeFrameFor(ModelId modelId);
  }
}
