/*
 * Adds a method that opens the default process specification dialog for one process through the
 * given dialog service. It passes in the process's arrows, storages, cell values, known flows and
 * calculation errors, and returns an int.
 */
using System.Collections.Generic;
using Vellalia.eSankey.Calculation.DomainModel.Nets;
using Vellalia.eSankey.Calculation.Engine.Engine;
using Vellalia.eSankey.Calculation.UI.ProcessSpecification;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
  public interface ISpecificationFactoryEx : ISpecificationFactory
  {
    int EditDialogDefaultProcessSpecification(IDialogService dialogService, ProcessModel myNode, ExtensionType capabilities, ProcessSpecificationModel mySpecification,
      IEnumerable<ArrowModel> incomingArrows, IEnumerable<ArrowModel> outgoingArrows, List<ICalculationError> errors, Dictionary<ProcessItemId, double> excelCellValues,
      List<StorageModel> storages, Dictionary<ArrowEntry, double> knownFlows);
  }
}
