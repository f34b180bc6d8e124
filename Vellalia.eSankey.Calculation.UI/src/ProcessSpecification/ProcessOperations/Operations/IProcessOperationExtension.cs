using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations;
namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations
{
  interface IProcessOperationExtension
  {
    /// <summary>
    /// Bundles the three builders for one operation type under its Id.
    /// </summary>
    ProcessOperationId Id { get; }
#if WPF
    IProcessOperationTypeModelBuilder TypeModelBuilder { get; }
#endif
    IProcessOperationModelBuilder ModelBuilder { get; }
    IProcessOperationViewBuilder ViewBuilder { get; }
  }
}
