/*
 * Resets one process; the process id comes before the model id here.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.Processes
{
    public interface IResetProcessService
    {
        void Reset(ProcessId processId, ModelId modelId);
    }
}
