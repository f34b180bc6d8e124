/*
 * GUID-based identifier for processes, serialized as a data contract, with everything beyond
 * construction inherited from AggregateId.
 */
using System.Reflection;
using System.Runtime.Serialization;

namespace Vellalia.eSankey.Calculation.DomainModel.Processes
{
	[DataContract(Namespace = "")]
    [Obfuscation(Exclude = true, Feature = "renaming", ApplyToMembers = true)]
	public class ProcessId : AggregateId
    {
        public ProcessId(System.Guid id) : base (id)
        {
        }
    }
}
