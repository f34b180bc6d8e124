/*
 * Reads one process of a model by ProcessId and returns its incoming and outgoing arrows through
 * out parameters. It also saves a process specification back to the model.
 */
using System.Collections.Generic;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification
{
  interface IProcessSpecificationModelRepository
  {
    ProcessModel GetProcess(ModelId modelId, ProcessId processId);
    void GetInputAndOutputArrows(ModelId modelId, ProcessModel processModel, out IEnumerable<ArrowModel> incomingArrowModels, out IEnumerable<ArrowModel> outgoingArrowModels);
    void SaveProcessSpecification(ModelId modelId, ProcessSpecificationModel specification);
  }
}
