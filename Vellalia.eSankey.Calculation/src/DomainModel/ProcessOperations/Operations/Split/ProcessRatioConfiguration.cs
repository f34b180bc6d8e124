/*
 * Immutable input pair of a process id and a ratio. SplitBuilder copies each one into a
 * ProcessRatio on the stored Split.
 */
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Split
{
    public class ProcessRatioConfiguration
    {
        public ProcessRatioConfiguration(ProcessId processId, double ratio)
        {
            ProcessId = processId;
            Ratio = ratio;
        }

        public ProcessId ProcessId { get; }

        public double Ratio { get; }
    }
}
