/*
 * Supplies the SiUnitsModel, which takes no model id.
 */
namespace Vellalia.eSankey.Calculation.UI.SiUnits
{
  public interface ISiUnitsProvider
  {
    SiUnitsModel GetSiUnitsModel();
  }
}
