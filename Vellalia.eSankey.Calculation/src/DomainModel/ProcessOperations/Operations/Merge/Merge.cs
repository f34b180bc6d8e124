/*
 * Serializable record of a merge applied to a process. It holds only the process, the direction
 * and the merge operation id, which it passes to the base class.
 */
using System.Reflection;
using System.Runtime.Serialization;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Merge
{
    [DataContract(Namespace = "")]
    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Merge : ProcessOperation
    {
        public Merge(ProcessId processId, SpecificationDirection direction)
            : base(Operation.Id, processId, direction)
        {
        }
    }
}
