/*
 * Asks the user to confirm advanced calculation, or turns it off.
 */
namespace Vellalia.eSankey.Calculation.UI.Calculation
{
  public interface IToggleAdvancedCalculation
  {
    void GetUserConfirmation();
    void Disable();
  }
}
