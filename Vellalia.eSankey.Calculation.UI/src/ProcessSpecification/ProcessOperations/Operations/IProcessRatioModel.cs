/*
 * Pairs a read-only process with a settable ratio that may be null.
 */
namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations
{
  public interface IProcessRatioModel
  {
    double? Ratio { get; set; }
    ProcessModel Process { get; }
  }
}
