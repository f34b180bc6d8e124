using System.Collections.Generic;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations
{
  public interface IProcessOperationsViewService
  {
    /// <summary>
    /// These checks decide which operations and views are offered for a process.
    /// </summary>
    bool HasAdvancedSpecification(ProcessInfo configuration);
    bool HasMultipleArrowsConnectingToTheSameProcess(ProcessInfo configuration);
    IProcessOperationContentControl CreateControl(ProcessOperationId id, ProcessOperationConfiguration configuration);
    T GetControlModel<T>(ProcessOperationId id, ProcessOperationConfiguration configuration) where T : ProcessOperationModel;

    /// <summary>
    /// Maps each neighbouring process to the arrow joining it. With several arrows to one process,
    /// one key cannot hold them all.
    /// </summary>
    IDictionary<ProcessModel, ArrowId> GetArrowByInputProcesses(ProcessInfo configuration);
    IDictionary<ProcessModel, ArrowId> GetArrowByOutputProcesses(ProcessInfo configuration);

#if WPF
    IEnumerable<ProcessOperationTypeModel> GetProcessOperations(ProcessInfo configuration);
#endif
    /// <summary>
    /// False when the user selects no entry. In that case entry is not meaningful.
    /// </summary>
    bool TrySelectEntry(ModelId modelId, out IEntry entry);
    void Save(Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.ProcessOperationConfiguration configuration, ProcessOperationModel model);
    /// <summary>
    /// Check CanSave before calling Save with the same configuration and model.
    /// </summary>
    bool CanSave(Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.ProcessOperationConfiguration configuration, ProcessOperationModel model);
  }
}
