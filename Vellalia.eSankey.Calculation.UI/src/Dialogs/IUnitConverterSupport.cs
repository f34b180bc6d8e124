/*
 * Gets or sets the unit converter a component works with.
 */
using Vellalia.eSankey.Calculation.SI_Units;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
  public interface IUnitConverterSupport
  {
    IUnitConverter UnitConverter { get; set; }
  }
}
