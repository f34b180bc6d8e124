/*
 * Opens the SI units display, which takes no model id.
 */
namespace Vellalia.eSankey.Calculation.UI.SiUnits
{
  public interface IShowSiUnits
  {
    void Show();
  }
}
