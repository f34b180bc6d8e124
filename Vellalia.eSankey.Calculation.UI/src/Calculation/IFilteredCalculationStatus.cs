/*
 * A calculation status that can also give a filtered error message.
 */
using Vellalia.eSankey.Calculation.Engine.Engine;

namespace Vellalia.eSankey.Calculation.UI.Calculation
{
  internal interface IFilteredCalculationStatus : ICalculationStatus
  {
    string GetFilteredErrorMessage();
  }
}
