/*
 * Opens a dialog for one process of a model: the process view, the operations dialog, or the one
 * its current specification selects.
 */
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification
{
  public interface IShowProcessSpecification
  {
    bool ShowProcessFor(ModelId modelId, ProcessId processId);
    bool ShowProcessOperationsDialog(ModelId modelId, ProcessId processId);
    bool ShowDialogDependingOnCurrentSpecification(ModelId modelId, ProcessId processId);
  }
}
