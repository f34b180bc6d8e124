/*
 * Creates the IProcessOperationContentControl for one operation configuration.
 */
namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations
{
  interface IProcessOperationViewBuilder
  {
    IProcessOperationContentControl Create(ProcessOperationConfiguration configuration);
  }
}
