/*
 * Immutable pairing of a process's info with a specification direction, both set once in the
 * constructor and read-only after; the process info is stored without a null check.
 */
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations
{
    public class ProcessOperationConfiguration
    {
        public ProcessOperationConfiguration(ProcessInfo processInfo, SpecificationDirection direction)
        {
            ProcessInfo = processInfo;
            Direction = direction;
        }

        public ProcessInfo ProcessInfo { get; }
        public SpecificationDirection Direction { get; }
    }
}
