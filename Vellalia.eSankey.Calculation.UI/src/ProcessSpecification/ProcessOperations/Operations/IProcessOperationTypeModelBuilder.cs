/*
 * Builds the ProcessOperationTypeModel for one operation type from a ProcessInfo.
 */
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations
{
  interface IProcessOperationTypeModelBuilder
  {
    ProcessOperationTypeModel Create(ProcessInfo configuration);
  }
}
