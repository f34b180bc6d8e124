/*
 * Two convergence methods: Wegstein with value 0 and direct substitution with value 1.
 */
namespace Vellalia.eSankey.Calculation.UI.Options
{
  public enum ConvergenceMethodModel
  {
    Wegstein,
    DirectSubstitution
  }
}
