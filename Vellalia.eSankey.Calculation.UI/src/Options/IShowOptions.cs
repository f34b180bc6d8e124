/*
 * Shows the options for one model and returns a bool outcome.
 */
namespace Vellalia.eSankey.Calculation.UI.Options
{
  public interface IShowOptions
  {
    bool ShowOptionsFor(ModelId modelId);
  }
}
