/*
 * Builds the operation model of the requested type T from a configuration.
 */
namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations
{
  public interface IProcessOperationModelBuilder
  {
    T Create<T>(ProcessOperationConfiguration configuration) where T : ProcessOperationModel;
  }
}
